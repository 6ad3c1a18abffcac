/*
 * States a job moves through; the tests expect AbortRequested, Aborted and Completed.
 */
namespace MefBasic.Threading
{
    public enum JobStatus
    {
        NotStarted,
        Started,
        AbortRequested,
        Aborted,
        Completed
    }
}
