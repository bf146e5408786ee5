/*
 * Runs the tile downloader against an HttpListener on a free local port, served by a background
 * thread. Paths under /tiles/ return a body built from the path, and any other path returns 404.
 * The tests poll until the tasks are complete and the logger has counted the expected number of
 * batches, then check task state, data and per-host counts. Dispose closes the listener, which
 * ends the serving loop.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Calririx.Maps.Downloader;
using Xunit;

namespace Calririx.Maps.Tests
{
    /// <summary>
    /// Tiles served by an HttpListener on 127.0.0.1 that the test starts.
    /// </summary>
    public class DownloaderTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string baseUrl;

        public DownloaderTests()
        {
            // Binding to port 0 lets the system choose a free port; the probe is stopped so that
            // the HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (listener.IsListening)
                {
                    // GetContext blocks until a request arrives. Once Dispose closes the listener
                    // it throws, and the empty catch ends the thread.
                    var context = listener.GetContext();
                    string path = context.Request.Url.AbsolutePath;
                    if (path.StartsWith("/tiles/"))
                    {
                        // The body is 10000 't' characters followed by the request path, so each
                        // tile's content differs. For /tiles/1/0/0.png it is 10016 bytes.
                        byte[] data = Encoding.ASCII.GetBytes(new string('t', 10000) + path);
                        context.Response.ContentLength64 = data.Length;
                        context.Response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                        context.Response.StatusCode = 404;
                    // Closing the response sends it. A 404 response has an empty body.
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            listener.Close();
        }

        static Downloader.Downloader CreateDownloader(IDownloadLogger logger)
        {
            // The downloader gets a scheduler with no dead time and no speed restriction.
            return new Downloader.Downloader(new DownloadScheduler(new TestOverloadProtection(), new MultiTimer()), logger);
        }

        /// <summary>A logger that counts on the downloader's thread (xunit's own context would run its updates in parallel).</summary>
        static UsageLogger CreateLogger()
        {
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try { return new UsageLogger(); }
            finally { SynchronizationContext.SetSynchronizationContext(context); }
        }

        /// <summary>Waits for the tasks and for the logger, which hears of a batch after its tasks complete.</summary>
        static void Wait(UsageLogger logger, int batches, params DownloadTask[] tasks)
        {
            // Polls every 10 ms for up to 20 s, reading under the lock on logger.Hosts. On timeout
            // it returns without error, and the assertions that follow report the failure.
            var deadline = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < deadline)
            {
                lock (logger.Hosts)
                    if (tasks.All(t => t.IsCompleted) && logger.Hosts.Sum(h => h.Downloads + h.Failures) >= batches)
                        return;
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void DownloadsTilesAndCountsThemPerHost()
        {
            var logger = CreateLogger();
            var downloader = CreateDownloader(logger);
            int completedEvents = 0;
            downloader.DownloadCompleted += (s, e) => Interlocked.Increment(ref completedEvents);

            var a = downloader.Download(new Uri(baseUrl + "tiles/1/0/0.png"), DownloadTaskPriority.Normal);
            var b = downloader.Download(new Uri(baseUrl + "tiles/1/1/0.png"), DownloadTaskPriority.High);
            Wait(logger, 2, a, b);

            foreach (var task in new[] { a, b })
            {
                Assert.Equal(DownloadTaskState.Success, task.State);
                Assert.Null(task.Exception);
                Assert.Equal(new string('t', 10000) + task.Uri.AbsolutePath, Encoding.ASCII.GetString(task.Data));
                Assert.Equal(task.Data.Length, task.TotalBytes);
                Assert.Equal(task.Data.Length, task.ReceivedBytes);
            }
            Assert.Equal(2, completedEvents);
            // Both requests go to the same host, so there is a single record, and its Bytes is the
            // sum of the two bodies.
            var host = logger.Hosts.Single();
            Assert.Equal("127.0.0.1", host.Host);
            Assert.Equal(2, host.Downloads);
            Assert.Equal(0, host.Failures);
            Assert.Equal(a.Data.Length + b.Data.Length, host.Bytes);
        }

        [Fact]
        public void MissingTileFailsWithTheWebException()
        {
            var logger = CreateLogger();
            var downloader = CreateDownloader(logger);

            // This path gets a 404, which ends the task Failed with a WebException and empty data,
            // and the host counts one failure.
            var task = downloader.Download(new Uri(baseUrl + "missing/0/0/0.png"), DownloadTaskPriority.Normal);
            Wait(logger, 1, task);

            Assert.Equal(DownloadTaskState.Failed, task.State);
            Assert.IsType<WebException>(task.Exception);
            Assert.Empty(task.Data);
            Assert.Equal(1, logger.Hosts.Single().Failures);
            Assert.Equal(0, logger.Hosts.Single().Downloads);
        }

        [Fact]
        public void BatchedTasksOfOneUrlAreCountedOnce()
        {
            var logger = CreateLogger();
            var scheduler = new DownloadScheduler(new TestOverloadProtection(), new MultiTimer());
            var uri = new Uri(baseUrl + "tiles/2/1/1.png");
            DownloadTaskUpdater firstUpdater, secondUpdater;
            // Two tasks for the same Uri, each with its own updater, are queued before any
            // downloader exists.
            var first = new DownloadTask(uri, DownloadTaskPriority.Normal, out firstUpdater);
            var second = new DownloadTask(uri, DownloadTaskPriority.Normal, out secondUpdater);
            scheduler.AddTask(first, firstUpdater);
            scheduler.AddTask(second, secondUpdater);

            // The constructor alone starts the downloading; the instance is not kept.
            new Downloader.Downloader(scheduler, logger); // both tasks wait in the queue when its thread asks for the next batch
            Wait(logger, 1, first, second);

            Assert.Equal(DownloadTaskState.Success, second.State);
            Assert.Equal(first.Data, second.Data);
            // Both tasks succeed with the same data, but the host counts the URL only once.
            Assert.Equal(1, logger.Hosts.Single().Downloads);
            Assert.Equal(first.Data.Length, logger.Hosts.Single().Bytes);
        }
    }

    /// <summary>
    /// Normal tasks wait NormalDeadTime, which is zero unless set, and high-priority tasks never
    /// wait. There is no speed restriction, and Increment does nothing.
    /// </summary>
    class TestOverloadProtection : IOverloadProtection
    {
        public TimeSpan NormalDeadTime { get; set; }

        public TimeSpan GetRemainingTime(DownloadTaskPriority priority)
        {
            return priority == DownloadTaskPriority.Normal ? NormalDeadTime : TimeSpan.Zero;
        }

        public TimeSpan GetSpeedRestriction(long downloadedSize)
        {
            return TimeSpan.Zero;
        }

        public void Increment(DownloadTaskPriority priority)
        {
        }
    }
}
