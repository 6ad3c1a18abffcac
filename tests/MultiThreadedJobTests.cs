/*
 * Checks that MultiThreadedJob splits TotalComplexity into child ranges that start at 0, join end
 * to end and stop at TotalComplexity. It also checks that the parent action runs and that the
 * expected number of children is created.
 */
namespace MefBasic.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using MefBasic.Threading;
    using Xunit;

    public class MultiThreadedJobTests
    {
        /// <summary>
        /// In the second case the child count equals MaxChild; in the third, TotalComplexity is
        /// below ChildMinComplexity and a single child covers it.
        /// </summary>
        [Theory]
        [InlineData(10, 3, 8, 4)]
        [InlineData(10, 1, 3, 3)]
        [InlineData(2, 5, 8, 1)]
        public void StartSplitsTheComplexityIntoRangesThatCoverItOnce(int total, int childMin, int maxChild, int expectedChildren)
        {
            var ranges = new List<int[]>();
            bool parentRan = false;
            var job = new MultiThreadedJob(
                j => parentRan = true,
                j => { lock (ranges) ranges.Add(new[] { j.Store.Start, j.Store.End }); },
                null) { TotalComplexity = total, ChildMinComplexity = childMin, MaxChild = maxChild };

            JobTests.StartAndWaitForCompletion(job);

            Assert.True(parentRan);
            Assert.Equal(expectedChildren, job.GetChildreen().Count());
            var sorted = ranges.OrderBy(r => r[0]).ToList();
            Assert.Equal(expectedChildren, sorted.Count);
            Assert.Equal(0, sorted[0][0]);
            Assert.Equal(total, sorted[sorted.Count - 1][1]);
            for (int i = 0; i < sorted.Count - 1; i++)
            {
                // Every range but the last has width total / expectedChildren, and the last one
                // reaches total. For example, 10 over 4 children gives 0-2, 2-4, 4-6 and 6-10.
                Assert.Equal(total / expectedChildren, sorted[i][1] - sorted[i][0]);
                Assert.Equal(sorted[i][1], sorted[i + 1][0]);
            }
        }
    }
}
