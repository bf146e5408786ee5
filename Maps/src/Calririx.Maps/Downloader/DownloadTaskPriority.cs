/*
 * Priority levels for queued downloads and the states a download task moves through, from
 * initialization to success, a short file or failure.
 */
namespace Calririx.Maps.Downloader
{
    public enum DownloadTaskPriority
    {
        Normal = 0, High = 1
    }

    public enum DownloadTaskState
    {
        None, /// <summary>
        /// Initialization
        /// </summary>
        Initializing,
        DownloadInProgress,
        /// <summary>
        /// FileIsTooShort is set when fewer bytes arrived than the Content-Length header announced.
        /// </summary>
        Failed, FileIsTooShort, Success
    }
}
