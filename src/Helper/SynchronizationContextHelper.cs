namespace MefBasic.Helper
{
    using System.Threading;

    /// <summary>
    /// The SynchronizationContextHelper class provides the capability of impacting with elements created by the main UI thread.
    /// </summary>
    public class SynchronizationContextHelper
    {
        /// <summary>
        /// Null until assigned. One value is shared by all callers in the process.
        /// </summary>
        public static SynchronizationContext Context { get; set; }
    }
}
