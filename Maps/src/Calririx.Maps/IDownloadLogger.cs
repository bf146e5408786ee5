/*
 * Callback interface that Downloader calls for each received chunk and for each finished batch.
 */
using System;
namespace Calririx.Maps
{
    public interface IDownloadLogger
    {
        void LogDownload(Uri uri, long bytesCount, TimeSpan time);
        void LogDownloadCompleted(string domain, bool success);
    }
}
