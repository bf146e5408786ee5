/*
 * Holds three callbacks supplied at construction: one takes a DownloadTask, one takes a
 * GetTileSource, and one takes a BitmapImage together with an Exception.
 */
using System;
using System.Windows.Media.Imaging;
using Calririx.Maps.Downloader;

namespace Calririx.Maps
{
    public class GetTileTaskUpdater
    {
        public readonly Action<DownloadTask> updateDonwloadTask;
        public readonly Action<GetTileSource> updateSource;
        public readonly Action<BitmapImage, Exception> completed;

        public GetTileTaskUpdater(Action<DownloadTask> updateDonwloadTask,
            Action<GetTileSource> updateSource,
            Action<BitmapImage, Exception> completed)
        {
            this.updateDonwloadTask = updateDonwloadTask;
            this.updateSource = updateSource;
            this.completed = completed;
        }
    }
}
