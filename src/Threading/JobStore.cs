/*
 * Adds a job status and integer start and end values to the keyed data collection.
 */
namespace MefBasic.Threading
{
    using MefBasic.Data;

    public class JobStore : ChangedDataCollection
    {
        public JobStatus Status { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
    }
}
