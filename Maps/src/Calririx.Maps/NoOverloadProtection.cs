/*
 * Implements IOverloadProtection with no limits: zero remaining time and zero speed restriction
 * for every priority and size, and Increment records nothing.
 */
using System;
using Calririx.Maps.Downloader;

namespace Calririx.Maps
{
    /// <summary>
    /// Nulová instance IOverloadProtection. 
    /// </summary>
    class NoOverloadProtection : IOverloadProtection
    {
        #region IOverloadProtection Members

        public TimeSpan GetRemainingTime(DownloadTaskPriority priority)
        {
            return TimeSpan.Zero;
        }

        public void Increment(DownloadTaskPriority priority)
        {
        }

        public TimeSpan GetSpeedRestriction(long downloadedSize)
        {
            return TimeSpan.Zero;
        }
        #endregion
    }
}
