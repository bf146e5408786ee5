/*
 * A bundle of setter callbacks that lets whoever creates a download task change that task's
 * otherwise protected state. DownloadTask's constructor hands one out through an out parameter,
 * and Downloader passes it to the scheduler. The worker thread then reports state, priority,
 * sizes, data, exception and completion only through these delegates, so the task needs no public
 * setters.
 */
using System;
namespace Calririx.Maps.Downloader
{
    public class DownloadTaskUpdater
    {
        public readonly Action<DownloadTaskState> updateState;
        public readonly Action<DownloadTaskPriority> updatePriority;
        public readonly Action<long> updateTotalBytes;
        public readonly Action<long> updateReceivedBytes;
        public readonly Action<byte[]> updateData;
        public readonly Action<Exception> updateException;
        /// <summary>
        /// Called with true once the task has finished, after its data and state have been set.
        /// </summary>
        public readonly Action<bool> updateCompleted;

        public DownloadTaskUpdater(Action<DownloadTaskState> updateState,
            Action<DownloadTaskPriority> updatePriority,
            Action<long> updateTotalBytes,
            Action<long> updateReceivedBytes,
            Action<byte[]> updateData,
            Action<Exception> updateException,
            Action<bool> updateCompleted)
        {
            this.updateState = updateState;
            this.updatePriority = updatePriority;
            this.updateTotalBytes = updateTotalBytes;
            this.updateReceivedBytes = updateReceivedBytes;
            this.updateData = updateData;
            this.updateException = updateException;
            this.updateCompleted = updateCompleted;
        }
    }
}
