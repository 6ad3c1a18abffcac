/*
 * A job that splits TotalComplexity into up to MaxChild contiguous ranges and gives each range to
 * a child Job running ChildJobAction, with the range's bounds in the child's Store. It then uses
 * the base start, so children run side by side and the parent action runs after all of them
 * finish. Block waits for completion while pumping the dispatcher.
 */
namespace MefBasic.Threading
{
    using System;

    public class MultiThreadedJob : Job
    {
        public int TotalComplexity { get; set; }
        public int MaxChild { get; set; }
        public int ChildMinComplexity { get; set; }
        public Action<Job> ChildJobAction { get; private set; }
        public MultiThreadedJob(Action<Job> parentJobAction, Action<Job> childJobAction, Action<JobProgressArgs> progressNotifyAction)
            : base(parentJobAction, progressNotifyAction)
        {
            this.ChildJobAction = childJobAction;

            this.BackgroundWorker = new Lazy<IBackgroundWorkerEx>(() => new BackgroundWorkerEx());
            // The lazy worker serves only Block. This handler clears its flag so a Block loop ends
            // when the job completes.
            this.JobCompleted += (s, e) => this.BackgroundWorker.Value.IsWorkerBusy = false;

            this.IsThreadSafe = true;
            this.MaxChild = Environment.ProcessorCount;
            this.ChildMinComplexity = 1;
        }
        private Lazy<IBackgroundWorkerEx> BackgroundWorker { get; set; }
        public override void Start()
        {
            if (!InvokeStartingJob())
            {
                WaitEvent.Reset();
                // Splitting, including the wait for dependencies, happens on the caller's thread
                // before any child starts.
                SplitAndStart();
            }
        }

        private void SplitAndStart()
        {
            WaitForDependentJobs();

            int childCount;
            // For example, TotalComplexity 10, ChildMinComplexity 3 and MaxChild 4 give 10 / 3 = 3
            // with remainder 1, so 4 children. Each gets 10 / 4 = 2, giving 0–2, 2–4, 4–6, and the
            // last child takes 6–10. At or below ChildMinComplexity, one child takes everything.
            // ChildMinComplexity must be nonzero when TotalComplexity exceeds it.
            if (TotalComplexity > ChildMinComplexity)
            {
                childCount = TotalComplexity / ChildMinComplexity;
                if (TotalComplexity % ChildMinComplexity > 0) childCount++;
                childCount = Math.Min(childCount, MaxChild);
            }
            else childCount = 1;

            int childComplexity = TotalComplexity / childCount;

            for (int i = 0; i < childCount; i++)
            {
                int start = i * childComplexity;
                int end = start + childComplexity;

                if (IsLastChildJob(childCount, i))
                {
                    end = TotalComplexity;
                }
                Job childJob = new Job(ChildJobAction, ProgressNotifyAction)
                {
                    IsThreadSafe = IsThreadSafe,
                    Id = string.Format("Child Job {0}", i),
                    Store =
                        {
                            Start = start,
                            End = end
                        }
                };
                AddChild(childJob);
            }

            DoStart();
        }

        private static bool IsLastChildJob(int childJobCount, int i)
        {
            return i == childJobCount - 1;
        }

        public void Block()
        {
            // The flag is set from IsComplete, so an already finished job returns at once.
            // Otherwise the loop runs until the JobCompleted handler clears the flag.
            BackgroundWorker.Value.IsWorkerBusy = !this.IsComplete;
            this.BackgroundWorker.Value.Block();
        }
    }
}
