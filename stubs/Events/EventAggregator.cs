// Stand-in for the Composite Application Library's event aggregator.
namespace Microsoft.Practices.Composite.Events
{
    using System;
    using System.Collections.Generic;

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        /// <summary>
        /// Creates the event on first use and returns that same object for the type every time.
        /// </summary>
        public TEventType GetEvent<TEventType>() where TEventType : new()
        {
            lock (this.events)
            {
                object existing;
                if (!this.events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    this.events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }
}
