namespace MefBasic.Commans
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// The base class for all events.
    /// </summary>
    /// <typeparam name="T">The event argument type.</typeparam>
    public class BaseEvent<T> : CompositePresentationEvent<T>
    {
        /// <summary>
        /// Publishes the payload to all subscribers through the application dispatcher when available.
        /// </summary>
        /// <param name="payload">The payload to publish.</param>
        public virtual void PublishWithDispatcher(T payload)
        {
            // Without a WPF application, this publishes synchronously on the caller's thread.
            // Otherwise it returns at once, and subscribers run later on the dispatcher thread at
            // Background priority.
            if (Application.Current != null && Application.Current.Dispatcher != null)
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Background,
                                        new ParameterizedThreadStart(DoPublish),
                                        payload);
            else
                this.Publish(payload);
        }

        private void DoPublish(object param)
        {
            // The payload travels as object through the delegate and is cast back here.
            this.Publish((T)param);
        }
    }
}
