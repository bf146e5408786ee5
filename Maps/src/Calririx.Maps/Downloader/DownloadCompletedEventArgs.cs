/*
 * Event data for the downloader's completion event, carrying the download task that finished.
 */
using System;
namespace Calririx.Maps.Downloader
{
    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(DownloadTask task)
        {
            this.Task = task;
        }

        public DownloadTask Task { get; protected set; }
    }
}
