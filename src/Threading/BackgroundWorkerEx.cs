/*
 * Worker that queues progress handlers onto a dispatcher and can hold the calling thread until the
 * work ends. While holding, it keeps the WPF dispatcher pumping by polling IsWorkerBusy, which
 * completion clears.
 */
namespace MefBasic.Threading
{
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Threading;

	public class BackgroundWorkerEx : BackgroundWorkerWrapper, IBackgroundWorkerEx
    {
        protected override void OnProgressChanged(ProgressChangedEventArgs e)
        {
            // Handlers are queued at Background priority on the raising thread's dispatcher, so
            // they run after that dispatcher's higher-priority work instead of inline.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(InvokeProgressChanged), e);
        }
        private void InvokeProgressChanged(object parameter)
        {
            var progressChangedArgs = (ProgressChangedEventArgs)parameter;
            base.OnProgressChanged(progressChangedArgs);
        }
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            this.InvokeRunWorkerCompleted(e);
        }
        private void InvokeRunWorkerCompleted(RunWorkerCompletedEventArgs runWorkerCompletedArgs)
        {
            base.OnRunWorkerCompleted(runWorkerCompletedArgs);

            // The flag is cleared here whether or not completion handlers exist, unlike the base,
            // which clears it only when some handler is subscribed.
            IsWorkerBusy = false;
        }
        public void RunWorkerBlocked()
        {
            // The flag is set before starting so the wait loop cannot see false before the work
            // has begun.
            IsWorkerBusy = true;
            RunWorkerAsync();
            Block();
        }
        public void Block()
        {
            // With no WPF Application there is no wait, and the method returns at once.
            if (System.Windows.Application.Current == null) return;
            while (IsWorkerBusy)
            {
                DoEvents();
            }
        }
        private static void DoEvents()
        {
            // Invoke returns only once the dispatcher reaches this empty Background item, so
            // higher-priority queued work runs on each pass.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, 
                new ThreadStart(() => { }));
        }

        public void RunWorkerBlocked(object parameter)
        {
            IsWorkerBusy = true;
            RunWorkerAsync(parameter);
            if (System.Windows.Application.Current == null) return;
            while (IsWorkerBusy)
            {
                DoEvents();
            }
        }
    }
}
