namespace MefBasic.Threading
{
    /// <summary>
    /// A background worker that can block its caller, pumping the dispatcher, while IsWorkerBusy is true.
    /// </summary>
    public interface IBackgroundWorkerEx
    {
        bool IsWorkerBusy { get; set; }

        void Block();
    }
}
