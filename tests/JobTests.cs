/*
 * Drives Job through its lifecycle. Children run in dependency order before the parent's action,
 * and a cancelled start, an abort or an action that throws each ends the job in Aborted.
 */
namespace MefBasic.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MefBasic.Threading;
    using Xunit;

    public class JobTests
    {
        /// <summary>
        /// Subscribes before Start so that a fast job cannot finish before the handler is attached;
        /// MultiThreadedJobTests reuses this helper.
        /// </summary>
        internal static void StartAndWaitForCompletion(Job job)
        {
            var completed = new ManualResetEventSlim();
            job.JobCompleted += (s, e) => completed.Set();
            job.Start();
            Assert.True(completed.Wait(10000), "the job did not complete");
        }

        [Fact]
        public void StartRunsChildrenInDependencyOrderBeforeTheParentAction()
        {
            var order = new List<string>();
            var parent = new Job(j => { lock (order) order.Add("parent"); });
            var first = new Job(j => { Thread.Sleep(200); lock (order) order.Add("first"); }) { Id = "first" };
            var second = new Job(j => { lock (order) order.Add("second"); }) { Id = "second" }.Dependency("first");
            // second is added first, so the expected order comes from its Dependency on "first".
            // The 200 ms sleep would let second finish ahead of first if it did not wait.
            parent.AddChild(second);
            parent.AddChild(first);

            StartAndWaitForCompletion(parent);

            Assert.Equal(new[] { "first", "second", "parent" }, order);
            Assert.Equal(JobStatus.Completed, parent.Store.Status);
        }

        [Fact]
        public void CancelledStartLeavesTheJobAbortedWithoutRunningIt()
        {
            bool ran = false;
            var job = new Job(j => ran = true);
            // Cancelling in StartingJob skips the action, yet the job still counts as complete,
            // with status Aborted.
            job.StartingJob += (s, e) => e.Cancel = true;

            job.Start();
            job.Wait();

            Assert.False(ran);
            Assert.True(job.IsComplete);
            Assert.Equal(JobStatus.Aborted, job.Store.Status);
        }

        [Fact]
        public void AbortWhileRunningEndsTheJobAborted()
        {
            // The action aborts its own job while it is running.
            var job = new Job(j => j.Abort());

            StartAndWaitForCompletion(job);

            Assert.Equal(JobStatus.Aborted, job.Store.Status);
        }

        [Fact]
        public void AnActionThatThrowsEndsTheJobAborted()
        {
            // The exception escapes neither Start nor Wait; it only leaves the status Aborted.
            var job = new Job(j => { throw new InvalidOperationException(); });

            job.Start();
            job.Wait();

            Assert.Equal(JobStatus.Aborted, job.Store.Status);
        }

        [Fact]
        public void AbortWhileWaitingForADependencyReachesTheChildrenStartedLater()
        {
            var release = new ManualResetEventSlim();
            bool childSawAbort = false;
            var parent = new Job(null);
            var first = new Job(j => release.Wait()) { Id = "first" };
            var second = new Job(null) { Id = "second" }.Dependency("first");
            // This grandchild records whether it saw AbortRequested at the moment it ran.
            second.AddChild(new Job(j => childSawAbort = j.Store.Status == JobStatus.AbortRequested));
            parent.AddChild(first);
            parent.AddChild(second);

            parent.Start();
            // second is still waiting on first, which blocks until release, so the abort lands
            // before second's child starts.
            second.Abort();
            release.Set();
            parent.Wait();

            Assert.True(childSawAbort);
        }
    }
}
