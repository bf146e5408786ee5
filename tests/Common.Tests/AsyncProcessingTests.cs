/*
 * xUnit tests for AsyncProcessing<int>. They cover ordered execution on a single worker thread in
 * SingleThread mode, delivery of exceptions with the user object to the error callback, rejection
 * of an undefined mode, and StartAsync after Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

namespace Calririx.Common.Tests
{
    public class AsyncProcessingTests
    {
        [Fact]
        public void SingleThreadModeRunsTasksInOrderOnOneWorkerThread()
        {
            var threads = new List<int>();
            var order = new List<int>();
            var results = new List<int>();
            using (var done = new CountdownEvent(3))
            using (var processing = new AsyncProcessing<int>(AsyncProcessingMode.SingleThread))
            {
                for (int i = 0; i < 3; i++)
                {
                    // Copies the loop variable so each work item records its own number.
                    int n = i;
                    processing.StartAsync(() => { Thread.Sleep(10); threads.Add(Thread.CurrentThread.ManagedThreadId); order.Add(n); return n; },
                        (r, o) => { lock (results) results.Add(r); done.Signal(); });
                }
                // The 5-second timeout turns a hang into a failure instead of blocking the test
                // run.
                Assert.True(done.Wait(5000));
            }

            Assert.Equal(new[] { 0, 1, 2 }, order);
            // Results are sorted first, so this assertion does not depend on the order in which
            // completions arrive.
            Assert.Equal(new[] { 0, 1, 2 }, results.OrderBy(r => r));
            Assert.Single(new HashSet<int>(threads));
            // All work ran on a single thread, and that thread was not the test's own thread.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, threads[0]);
        }

        [Fact]
        public void ExceptionsGoToTheExceptionCallbackWithTheUserObject()
        {
            using (var done = new ManualResetEventSlim())
            using (var processing = new AsyncProcessing<int>(AsyncProcessingMode.ThreadPool))
            {
                Exception caught = null;
                object state = null;
                // This overload also passes the user object "user" and an error callback. The
                // error callback must receive both the thrown exception and that object.
                processing.StartAsync(() => { throw new InvalidOperationException("x"); }, (r, o) => { }, "user",
                    (e, o) => { caught = e; state = o; done.Set(); });

                Assert.True(done.Wait(5000));
                Assert.IsType<InvalidOperationException>(caught);
                Assert.Equal("user", state);
            }
        }

        [Fact]
        public void RejectsUnknownModesAndWorkAfterDispose()
        {
            // The value 99 matches no defined AsyncProcessingMode member.
            Assert.Throws<ArgumentOutOfRangeException>(() => new AsyncProcessing<int>((AsyncProcessingMode)99));

            var processing = new AsyncProcessing<int>(AsyncProcessingMode.SingleThread);
            processing.Dispose();
            Assert.Throws<ObjectDisposedException>(() => processing.StartAsync(() => 1, (r, o) => { }));
        }
    }
}
