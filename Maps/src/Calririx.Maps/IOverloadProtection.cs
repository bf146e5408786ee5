/*
 * Contract for throttling downloads by priority and by amount downloaded; WebMapProvider passes an
 * implementation to its DownloadScheduler.
 */
using System;
namespace Calririx.Maps
{
    public interface IOverloadProtection
    {
        TimeSpan GetRemainingTime(Downloader.DownloadTaskPriority priority);
        TimeSpan GetSpeedRestriction(long downloadedSize);
        void Increment(Downloader.DownloadTaskPriority priority);
    }
}
