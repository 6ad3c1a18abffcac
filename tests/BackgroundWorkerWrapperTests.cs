/*
 * Checks that BackgroundWorkerWrapper raises DoWork, ProgressChanged and RunWorkerCompleted with
 * itself as sender, passes the argument, result and progress through, and clears IsWorkerBusy once
 * the work is done.
 */
namespace MefBasic.Tests
{
    using System.ComponentModel;
    using System.Threading;
    using MefBasic.Threading;
    using Xunit;

    public class BackgroundWorkerWrapperTests
    {
        [Fact]
        public void EventsArriveWithTheWrapperAsSender()
        {
            var worker = new BackgroundWorkerWrapper { WorkerReportsProgress = true };
            var progressed = new ManualResetEventSlim();
            var completed = new ManualResetEventSlim();
            // One slot per event, filled in handler order: DoWork, ProgressChanged, then
            // RunWorkerCompleted.
            var senders = new object[3];
            ProgressChangedEventArgs progress = null;
            RunWorkerCompletedEventArgs result = null;
            worker.DoWork += (s, e) =>
            {
                senders[0] = s;
                worker.ReportProgress(50, "half");
                // The argument 21 passed below comes back doubled as the 42 checked in the result.
                e.Result = (int)e.Argument * 2;
            };
            worker.ProgressChanged += (s, e) => { senders[1] = s; progress = e; progressed.Set(); };
            worker.RunWorkerCompleted += (s, e) => { senders[2] = s; result = e; completed.Set(); };

            worker.RunWorkerAsync(21);

            // The events may fire on other threads, so both waits finish before any assert, and
            // the 10-second cap stops a hung worker from blocking the run.
            Assert.True(completed.Wait(10000) && progressed.Wait(10000), "the worker did not report");
            Assert.Equal(new object[] { worker, worker, worker }, senders);
            Assert.Null(result.Error);
            Assert.Equal(42, result.Result);
            Assert.Equal(50, progress.ProgressPercentage);
            Assert.Equal("half", progress.UserState);
            Assert.False(worker.IsWorkerBusy);
        }
    }
}
