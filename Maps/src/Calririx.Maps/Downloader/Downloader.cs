/*
 * Fetches HTTP resources on one background thread and feeds progress and results into download
 * tasks that callers receive immediately. Download creates a task together with its updater and
 * queues both on the scheduler. The worker loop asks the scheduler for the next batch, opens the
 * first task's Uri with a shared WebClient, and streams the body in 4 KB chunks, reporting
 * progress and sleeping for any speed restriction. It then hands the same bytes, or the same
 * exception, to every task in the batch. Completion is reported through each task's updater, the
 * DownloadCompleted event and the optional logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using Calririx.Common.Extensions;
using System.Threading;

namespace Calririx.Maps.Downloader
{
    public class Downloader
    {
        /// <summary>
        /// The worker thread starts at once, so it can take tasks from the scheduler immediately;
        /// being a background thread, it does not keep the process alive.
        /// </summary>
        public Downloader(DownloadScheduler scheduler, IDownloadLogger logger)
        {
            this.scheduler = scheduler;
            this.logger = logger;

            workingThread = new Thread(() => DownloadLoop());
            workingThread.IsBackground = true;
            workingThread.Start();
        }

        ~Downloader()
        {
            if (workingThread != null)
                workingThread.Abort();
        }

        /// <summary>
        /// Raised on the worker thread, once per task in a finished batch, on success and on
        /// failure alike.
        /// </summary>
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        /// <summary>
        /// Cancellation goes only through the scheduler; the read loop in ProcessDownload checks no
        /// cancel flag.
        /// </summary>
        public void CancelDownload(DownloadTask task)
        {
            this.scheduler.RemoveTask(task);
        }
        public void CancelDownload(object tag)
        {
            this.scheduler.RemoveWithTag(tag);
        }

        /// <summary>
        /// Returns at once. The updater goes only to the scheduler, from which the worker loop
        /// receives it paired with the task.
        /// </summary>
        public DownloadTask Download(Uri url, DownloadTaskPriority priority)
        {
            DownloadTaskUpdater updater;
            var result = new DownloadTask(url, priority, out updater);
            scheduler.AddTask(result, updater);
            return result;
        }

        /// <summary>
        /// Failure path: each task gets an empty byte array, the exception, the Failed state and
        /// the completed flag, in that order, and the event fires after the flag is set. The logger
        /// records one failed completion for the host of the first task's Uri.
        /// </summary>
        private void CompleteDownload(IEnumerable<TaskUpdaterPair> tasks, Exception ex)
        {
            foreach (var task in tasks)
            {
                task.Updater.updateData(new byte[0]);
                task.Updater.updateException(ex);
                task.Updater.updateState(DownloadTaskState.Failed);
                task.Updater.updateCompleted(true);

                if(DownloadCompleted != null)
                    DownloadCompleted(this, new DownloadCompletedEventArgs(task.Task));
            }

            if (logger != null)
                logger.LogDownloadCompleted(tasks.First().Task.Uri.Host, false);
        }

        /// <summary>
        /// Success path: each task receives its own copy of the buffered bytes from ToArray. A task
        /// ends as FileIsTooShort when fewer bytes arrived than its TotalBytes; for example,
        /// Content-Length 10000 with 8192 bytes read. A missing header reports a total of 0, which
        /// lets the check pass as Success. Here the event fires before the completed flag is set.
        /// </summary>
        private void CompleteDownload(IEnumerable<TaskUpdaterPair> tasks, MemoryStream output)
        {
            foreach (var task in tasks)
            {
                task.Updater.updateData(output.ToArray());

                if (output.Length < task.Task.TotalBytes)
                    task.Updater.updateState(DownloadTaskState.FileIsTooShort);
                else
                    task.Updater.updateState(DownloadTaskState.Success);

                if (DownloadCompleted != null)
                    DownloadCompleted(this, new DownloadCompletedEventArgs(task.Task));
                task.Updater.updateCompleted(true);
            }

            if (logger != null)
                logger.LogDownloadCompleted(tasks.First().Task.Uri.Host, true);
        }

        /// <summary>
        /// Runs for the life of the worker thread; an empty batch leads straight back to
        /// GetNextTask.
        /// </summary>
        private void DownloadLoop()
        {
            while (true)
            {
                var tasks = this.scheduler.GetNextTask();
                if (tasks.Count() == 0)
                {
                    // no task in queue
                    continue;
                }

                this.ProcessDownload(tasks);
            }
        }
        

        /// <summary>
        /// Downloads one batch: all of its tasks share the single request made for the first task's
        /// Uri.
        /// </summary>
        private void ProcessDownload(IEnumerable<TaskUpdaterPair> tasks)
        {
            Stream output = null;
            MemoryStream data = null;

            try
            {
                try
                {
                    AddHttpHeaders();

                    tasks.ForEach(t => t.Updater.updateState(DownloadTaskState.Initializing));

                    // OpenRead returns once the response headers have arrived, which is why
                    // ResponseHeaders is read only after this call.
                    output = wc.OpenRead(tasks.First().Task.Uri);

                    data = new MemoryStream();

                    int total;
                    // A missing or non-numeric Content-Length, or one above int.MaxValue, leaves
                    // total at 0.
                    int.TryParse(wc.ResponseHeaders["Content-Length"], out total);

                    byte[] buffer = new byte[4096];

                    tasks.ForEach(t =>
                    {
                        t.Updater.updateTotalBytes(total);
                        t.Updater.updateState(DownloadTaskState.DownloadInProgress);
                    });

                    // lastTime moves forward after each chunk, so each progress report carries the
                    // interval since the previous chunk's timestamp, including that chunk's
                    // throttle wait.
                    TicksTime lastTime = DefaultTimingProvider.GetDefaultTimingProvider().GetTime();

                    while (true)
                    {
                        int readed = output.Read(buffer, 0, buffer.Length);

                        // A read of 0 bytes marks the end of the stream. Completion must run here,
                        // before finally disposes the MemoryStream whose bytes it copies.
                        if (readed == 0)
                        {
                            CompleteDownload(tasks, data);
                            break;
                        }

                        var time = DefaultTimingProvider.GetDefaultTimingProvider().GetTime();

                        UpdateProgress(tasks, readed, time - lastTime);

                        // The scheduler turns the chunk size into a pause, and the chunk is
                        // buffered only after that pause.
                        var restriction = this.scheduler.GetSpeedRestriction(readed);

                        Wait(restriction);

                        data.Write(buffer, 0, readed);

                        lastTime = time;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in headers, connection or reading fails the whole batch with the
                    // same exception; bytes already received are discarded.
                    CompleteDownload(tasks, ex);
                }
            }
            finally
            {
                if (output != null)
                    output.Dispose();

                if (data != null)
                    data.Dispose();
            }
        }

        private void AddHttpHeaders()
        {
            wc.Headers.Add("User-Agent", "Downloader");
        }

        /// <summary>
        /// Adds the chunk length to each task's current ReceivedBytes; for example, 8192 already
        /// received plus a 4096-byte chunk reports 12288. The logger sees only the first task's
        /// Uri.
        /// </summary>
        private void UpdateProgress(IEnumerable<TaskUpdaterPair> tasks, int length, TimeSpan timeSpan)
        {
            
            foreach (var task in tasks)
                task.Updater.updateReceivedBytes(task.Task.ReceivedBytes + length);
            if(logger != null)
                logger.LogDownload(tasks.First().Task.Uri, length, timeSpan);
        }

        /// <summary>
        /// A zero restriction returns without sleeping, a negative one becomes Sleep(0), and
        /// fractional milliseconds are truncated by the int cast.
        /// </summary>
        private void Wait(TimeSpan restriction)
        {
            if (restriction.Ticks == 0)
                return;

            Thread.Sleep((int)Math.Max(0, restriction.TotalMilliseconds));
        }

        /// <summary>
        /// Ends the worker thread, so this instance processes no further downloads.
        /// </summary>
        public void Abort()
        {
            workingThread.Abort();
        }

        /// <summary>
        /// A single WebClient shared by all downloads; only the worker thread uses it, one request
        /// at a time.
        /// </summary>
        private WebClient wc = new WebClient();
        private IDownloadLogger logger;
        private DownloadScheduler scheduler;
        private Thread workingThread;
    }
}
