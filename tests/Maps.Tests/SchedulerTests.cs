/*
 * Tests the download scheduler's priority order, its batching of equal URLs, and how a dead time
 * delays a task until a higher-priority task arrives. It also covers the timer's order of due
 * actions, the priority queue's removal, and TicksTime subtraction. Test parallelization is turned
 * off for the assembly because one test depends on elapsed wall-clock time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Calririx.Maps.Downloader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calririx.Maps.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// Creates a task with its updater and registers both. GetNextTask is called directly, so
        /// nothing is fetched from the address.
        /// </summary>
        static DownloadTask Add(DownloadScheduler scheduler, string url, DownloadTaskPriority priority)
        {
            DownloadTaskUpdater updater;
            var task = new DownloadTask(new Uri("http://127.0.0.1/" + url), priority, out updater);
            scheduler.AddTask(task, updater);
            return task;
        }

        [Fact]
        public void HighPriorityFirstAndOneUrlInOneBatch()
        {
            var scheduler = new DownloadScheduler(new TestOverloadProtection(), new MultiTimer());
            var a = Add(scheduler, "a", DownloadTaskPriority.Normal);
            var b = Add(scheduler, "b", DownloadTaskPriority.Normal);
            var c = Add(scheduler, "c", DownloadTaskPriority.High);
            // a2 has the same URL as a, so the two come out in one batch. The removed task d is
            // never returned.
            var a2 = Add(scheduler, "a", DownloadTaskPriority.Normal);
            var removed = Add(scheduler, "d", DownloadTaskPriority.High);
            scheduler.RemoveTask(removed);

            // c comes first because it is high priority, though it was added third. Next come a
            // and a2 together, then b.
            Assert.Equal(new[] { c }, scheduler.GetNextTask().Select(p => p.Task));
            Assert.Equal(new[] { a, a2 }, scheduler.GetNextTask().Select(p => p.Task));
            Assert.Equal(new[] { b }, scheduler.GetNextTask().Select(p => p.Task));
        }

        [Fact]
        public void DeadTimeDelaysTheTaskAndHigherPriorityReplans()
        {
            // Normal tasks must wait 1000 ms, and high-priority tasks wait none.
            var scheduler = new DownloadScheduler(new TestOverloadProtection { NormalDeadTime = TimeSpan.FromMilliseconds(1000) }, new MultiTimer());
            var normal = Add(scheduler, "n", DownloadTaskPriority.Normal);
            var watch = Stopwatch.StartNew();
            // The high-priority task arrives after 100 ms while GetNextTask is waiting out the
            // normal task's dead time. It must be returned first, in under 900 ms, and the normal
            // task only after at least 1050 ms in total.
            new Thread(() => { Thread.Sleep(100); Add(scheduler, "h", DownloadTaskPriority.High); }).Start();

            var first = scheduler.GetNextTask().Single().Task;
            long firstTime = watch.ElapsedMilliseconds;
            var second = scheduler.GetNextTask().Single().Task;

            Assert.Equal(DownloadTaskPriority.High, first.Priority);
            Assert.True(firstTime < 900, firstTime.ToString());
            Assert.Same(normal, second);
            Assert.True(watch.ElapsedMilliseconds >= 1050, watch.ElapsedMilliseconds.ToString());
        }

        [Fact]
        public void MultiTimerRunsActionsInDueOrderAndUpdatesOnlyPendingOnes()
        {
            var timer = new MultiTimer();
            var done = new List<string>();
            var finished = new ManualResetEvent(false);
            // Each action records its name, and "last" sets the event the test waits on.
            Func<string, ScheduledAction> action = name => new ScheduledAction(new Action(() =>
            {
                lock (done) done.Add(name);
                if (name == "last") finished.Set();
            }), null);
            var late = action("last");
            var moved = action("moved");

            // Due times are 400, 200, 600 and 100 ms. Moving "moved" to 300 makes the order first,
            // second, moved, last.
            timer.Add(late, TicksTime.Add(400));
            timer.Add(action("second"), TicksTime.Add(200));
            timer.Add(moved, TicksTime.Add(600));
            timer.Add(action("first"), TicksTime.Add(100));
            Assert.True(timer.Update(moved, TicksTime.Add(300)));

            Assert.True(finished.WaitOne(5000));
            Assert.Equal(new[] { "first", "second", "moved", "last" }, done);
            // The action has already run, so updating it returns false.
            Assert.False(timer.Update(late, TicksTime.Add(10)));
        }

        [Fact]
        public void PriorityQueueRemovesOnlyTheFirstMatchWhenAsked()
        {
            var queue = new PriorityQueue<string>();
            // The first argument is the priority. "y" at 1 is listed before "x2" at 0, so a higher
            // number comes first.
            queue.Enqueue(0, "x1");
            queue.Enqueue(1, "y");
            queue.Enqueue(0, "x2");

            // With the flag set, only x1 is removed and x2 stays.
            queue.RemoveWhere(s => s.StartsWith("x"), true);

            Assert.Equal(new[] { "y", "x2" }, queue);
            Assert.Equal(2, queue.Count);
            // Without the flag every match is removed, and Dequeue on the empty queue throws
            // InvalidOperationException.
            queue.RemoveWhere(s => true);
            Assert.Throws<InvalidOperationException>(() => queue.Dequeue());
        }

        [Fact]
        public void TicksTimeDifferenceIsLaterMinusEarlier()
        {
            // 5000 − 2000 gives 3 seconds, so the values are counted in milliseconds.
            Assert.Equal(TimeSpan.FromSeconds(3), new TicksTime(5000L) - new TicksTime(2000L));
        }
    }
}
