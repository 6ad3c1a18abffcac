// Stand-in for the Composite Application Library's CompositePresentationEvent: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Presentation.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// An event whose Publish calls every subscriber, on the publishing thread, with the payload.
    /// </summary>
    public class CompositePresentationEvent<TPayload>
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (this.subscribers)
            {
                this.subscribers.Add(action);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (this.subscribers)
            {
                current = this.subscribers.ToArray();
            }
            foreach (Action<TPayload> action in current)
            {
                action(payload);
            }
        }
    }
}
