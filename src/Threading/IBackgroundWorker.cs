/*
 * Interface matching BackgroundWorker's public events, properties and methods, plus IDisposable.
 * Callers can depend on it instead of the concrete worker, and BackgroundWorkerWrapper implements
 * it by forwarding to a real one.
 */
namespace MefBasic.Threading
{
    using System;
    using System.ComponentModel;

    public interface IBackgroundWorker : IDisposable
    {
        event DoWorkEventHandler DoWork;
        event EventHandler Disposed;
        event ProgressChangedEventHandler ProgressChanged;
        event RunWorkerCompletedEventHandler RunWorkerCompleted;

        bool CancellationPending { get; }
        IContainer Container { get; }
        bool IsBusy { get; }
        ISite Site { get; set; }
        bool WorkerReportsProgress { get; set; }
        bool WorkerSupportsCancellation { get; set; }

        void CancelAsync();
        void ReportProgress(int percentProgress);
        void ReportProgress(int percentProgress, object userState);
        void RunWorkerAsync();
        void RunWorkerAsync(object argument);
    }
}
