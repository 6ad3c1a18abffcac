// Stand-in for the Composite Application Library's IEventAggregator: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Events
{
    /// <summary>
    /// Hands out one event object per event type, so that publishers and subscribers meet.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : new();
    }
}
