/*
 * Two event-argument holders: a generic one whose Sender and Data are fixed at construction, and a
 * non-generic one with only Sender, which stays settable and may be left null.
 */
namespace MefBasic.Commans
{
    public class BaseEventArgs<TData>
    {
        public BaseEventArgs(object sender, TData data)
        {
            this.Sender = sender;
            this.Data = data;
        }

        public object Sender { get; private set; }

        public TData Data { get; private set; }
    }

    public class BaseEventArgs
    {
        public BaseEventArgs()
        {

        }

        public BaseEventArgs(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; set; }
    }
}
