/*
 * Owns one BackgroundWorker and mirrors its members. The inner worker's four events reach virtual
 * On methods that subclasses can override, and those methods raise the wrapper's own events with
 * the wrapper as sender. IsWorkerBusy is a separate flag from the inner IsBusy: it is set while
 * DoWork handlers run and cleared on completion, and callers and subclasses may also write it.
 * Each event's handler list lives in a delegate field updated through a compare-exchange loop.
 */
namespace MefBasic.Threading
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Remoting;

    public class BackgroundWorkerWrapper : IBackgroundWorker
    {
        private readonly BackgroundWorker _worker;

        public BackgroundWorkerWrapper()
        {
            // The inner worker is created once and never replaced, so every forwarded member acts
            // on the same worker.
            _worker = new BackgroundWorker();
            _worker.Disposed += WorkerDisposed;
            _worker.DoWork += WorkerDoWork;
            _worker.ProgressChanged += WorkerProgressChanged;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
        }

        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnRunWorkerCompleted(e);
        }

        protected virtual void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // The busy flag is cleared only when at least one completion handler is subscribed.
            // With none, it keeps whatever OnDoWork left.
            if (_runWorkerCompleted != null)
            {
                IsWorkerBusy = false;
                _runWorkerCompleted.Invoke(this, e);
            }
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            OnProgressChanged(e);
        }

        protected virtual void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (_progressChanged != null)
                _progressChanged.Invoke(this, e);
        }

        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            OnDoWork(e);
        }

        protected virtual void OnDoWork(DoWorkEventArgs args)
        {
            if (_doWork != null)
            {
                // These writes run on the worker's background thread. If a handler throws, the
                // reset to false is skipped. The inner worker then catches the exception and
                // reports it as Error on completion.
                IsWorkerBusy = true;
                _doWork.Invoke(this, args);
                IsWorkerBusy = false;
            }
        }

        private void WorkerDisposed(object sender, EventArgs e)
        {
            OnDisposed(e);
        }

        protected virtual void OnDisposed(EventArgs e)
        {
            // Subscribers see the wrapper, not the inner worker, as sender.
            if (_disposed != null)
                _disposed.Invoke(this, e);
        }

        public virtual void CancelAsync()
        {
            // This only sets CancellationPending, so DoWork handlers must poll it to stop. The
            // inner worker throws if WorkerSupportsCancellation is false.
            _worker.CancelAsync();
        }

        public virtual void ReportProgress(int percentProgress)
        {
            // The inner worker throws InvalidOperationException when WorkerReportsProgress is
            // false.
            _worker.ReportProgress(percentProgress);
        }

        public virtual void ReportProgress(int percentProgress, object userState)
        {
            this._worker.ReportProgress(percentProgress, userState);
        }

        public virtual void RunWorkerAsync()
        {
            // The inner worker throws InvalidOperationException if it is already running.
            _worker.RunWorkerAsync();
        }

        public virtual void RunWorkerAsync(object argument)
        {
            _worker.RunWorkerAsync(argument);
        }

        public virtual bool CancellationPending
        {
            get { return _worker.CancellationPending; }
        }

        public virtual bool IsBusy
        {
            // This reflects the inner worker's state, which can differ from IsWorkerBusy.
            get { return _worker.IsBusy; }
        }

        public virtual bool WorkerReportsProgress
        {
            get { return _worker.WorkerReportsProgress; }
            set { _worker.WorkerReportsProgress = value; }
        }

        public virtual bool WorkerSupportsCancellation
        {
            get { return _worker.WorkerSupportsCancellation; }
            set { _worker.WorkerSupportsCancellation = value; }
        }

        public virtual ISite Site
        {
            get { return _worker.Site; }
            set { _worker.Site = value; }
        }

        public virtual IContainer Container
        {
            get { return _worker.Container; }
        }

        /// <summary>
        /// A plain auto-property with no synchronization, written both from the worker thread and
        /// from callers' threads.
        /// </summary>
        public bool IsWorkerBusy { get; set; }

        private DoWorkEventHandler _doWork;

        public event DoWorkEventHandler DoWork
        {
            add
            {
                DoWorkEventHandler previous;
                var doWork = this._doWork;
                // The loop reads the field, builds the combined delegate and stores it only if the
                // field still holds what was read; otherwise it retries with the newer value. For
                // example, two threads adding at once both end up in the list.
                do
                {
                    previous = doWork;
                    var updated = (DoWorkEventHandler)Delegate.Combine(previous, value);
                    doWork = System.Threading.Interlocked.CompareExchange(ref this._doWork, updated, previous);
                } while (doWork != previous);
            }
            remove
            {
                DoWorkEventHandler previous;
                var doWork = this._doWork;
                // The same loop using Delegate.Remove. Removing a handler that was never added
                // leaves the list as it was.
                do
                {
                    previous = doWork;
                    var updated = (DoWorkEventHandler)Delegate.Remove(previous, value);
                    doWork = System.Threading.Interlocked.CompareExchange(ref this._doWork, updated, previous);
                } while (doWork != previous);
            }
        }

        private ProgressChangedEventHandler _progressChanged;

        /// <summary>
        /// Uses the same compare-exchange add and remove scheme as DoWork.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            add
            {
                ProgressChangedEventHandler previous;
                var progressChanged = this._progressChanged;
                do
                {
                    previous = progressChanged;
                    var updated = (ProgressChangedEventHandler)Delegate.Combine(previous, value);
                    progressChanged = System.Threading.Interlocked.CompareExchange(ref this._progressChanged, updated, previous);
                } while (progressChanged != previous);
            }
            remove
            {
                ProgressChangedEventHandler previous;
                var progressChanged = this._progressChanged;
                do
                {
                    previous = progressChanged;
                    var updated = (ProgressChangedEventHandler)Delegate.Remove(previous, value);
                    progressChanged = System.Threading.Interlocked.CompareExchange(ref this._progressChanged, updated, previous);
                } while (progressChanged != previous);
            }
        }

        private RunWorkerCompletedEventHandler _runWorkerCompleted;
        /// <summary>
        /// Uses the same compare-exchange add and remove scheme as DoWork.
        /// </summary>
        public event RunWorkerCompletedEventHandler RunWorkerCompleted
        {
            add
            {
                RunWorkerCompletedEventHandler previous;
                var runWorkerCompleted = this._runWorkerCompleted;
                do
                {
                    previous = runWorkerCompleted;
                    var updated = (RunWorkerCompletedEventHandler)Delegate.Combine(previous, value);
                    runWorkerCompleted =
                        System.Threading.Interlocked.CompareExchange(ref this._runWorkerCompleted, updated, previous);
                } while (runWorkerCompleted != previous);
            }
            remove
            {
                RunWorkerCompletedEventHandler previous;
                var runWorkerCompleted = this._runWorkerCompleted;
                do
                {
                    previous = runWorkerCompleted;
                    var updated = (RunWorkerCompletedEventHandler)Delegate.Remove(previous, value);
                    runWorkerCompleted =
                        System.Threading.Interlocked.CompareExchange(ref this._runWorkerCompleted, updated, previous);
                } while (runWorkerCompleted != previous);
            }
        }

        public virtual void Dispose()
        {
            // Disposing the inner component raises its Disposed event, which reaches this
            // wrapper's Disposed subscribers through OnDisposed.
            _worker.Dispose();
        }

        private EventHandler _disposed;
        /// <summary>
        /// Uses the same compare-exchange add and remove scheme as DoWork.
        /// </summary>
        public event EventHandler Disposed
        {
            add
            {
                EventHandler previous;
                var disposed = this._disposed;
                do
                {
                    previous = disposed;
                    var updated = (EventHandler)Delegate.Combine(previous, value);
                    disposed = System.Threading.Interlocked.CompareExchange(ref this._disposed, updated, previous);
                } while (disposed != previous);
            }
            remove
            {
                EventHandler previous;
                var disposed = this._disposed;
                do
                {
                    previous = disposed;
                    var updated = (EventHandler)Delegate.Remove(previous, value);
                    disposed = System.Threading.Interlocked.CompareExchange(ref this._disposed, updated, previous);
                } while (disposed != previous);
            }
        }

        public virtual object GetLifetimeService()
        {
            // The inner worker is a Component and therefore a MarshalByRefObject, so these
            // remoting lifetime calls go straight to it.
            return _worker.GetLifetimeService();
        }

        public virtual object InitializeLifetimeService()
        {
            return _worker.InitializeLifetimeService();
        }

        public virtual ObjRef CreateObjRef(Type requestedType)
        {
            return _worker.CreateObjRef(requestedType);
        }

    }
}
