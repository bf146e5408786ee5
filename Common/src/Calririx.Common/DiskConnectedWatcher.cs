/*
 * Raises events when a logical disk appears or disappears, by asking WMI for Win32_LogicalDisk
 * creation and deletion events. The constructor starts both watchers at once, so a handler
 * subscribed later misses anything that arrived before it. Each handler builds a DriveInfo from
 * the disk name and passes it on only if the drive type's bit is set in DiskTypesFilter, which
 * starts with every bit on. Dispose and process exit both end in disposing the two watchers.
 */
using System;
using System.IO;
using System.Management;

namespace Calririx.Common
{
    public class DiskConnectedWatcher : IDisposable
    {
        private ManagementEventWatcher watcherConnect;
        private ManagementEventWatcher watcherDisconnect;

        public delegate void DiskConnectedEventHandler(DriveInfo driveInfo);

        public DiskConnectedWatcher()
        {
            // WITHIN 10 makes WMI poll for new disks every 10 seconds; the deletion query below
            // polls every 20 seconds.
            watcherConnect = new ManagementEventWatcher("SELECT * FROM __InstanceCreationEvent " + "WITHIN 10 WHERE TargetInstance ISA 'Win32_LogicalDisk'");
            watcherConnect.EventArrived += Connected;
            watcherConnect.Start();

            watcherDisconnect = new ManagementEventWatcher("SELECT * FROM __InstanceDeletionEvent " + "WITHIN 20 WHERE TargetInstance ISA 'Win32_LogicalDisk'");
            watcherDisconnect.EventArrived += Disconnected;
            watcherDisconnect.Start();

            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;

            // int.MaxValue sets every flag, so no drive type is filtered out until DiskTypesFilter
            // is assigned.
            diskTypes = (DiskTypes)int.MaxValue;
        }

        void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            watcherConnect.Dispose();
            watcherDisconnect.Dispose();
        }

        /// <summary>
        /// Stops watching the disks
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.ProcessExit -= CurrentDomain_ProcessExit;
            // Unsubscribes first so the watchers are not disposed a second time when the process
            // exits.
            CurrentDomain_ProcessExit(this, EventArgs.Empty);
        }


        private void Disconnected(object sender, EventArrivedEventArgs e)
        {
            var disk = e.NewEvent.Properties["TargetInstance"].Value as ManagementBaseObject;
            var drive = new DriveInfo(disk.Properties["Name"].Value.ToString());

            // the drive is gone (its DriveInfo says NoRootDirectory); the removed instance still tells its type, numbered as DriveType
            if (((int)Math.Pow(2, Convert.ToInt32(disk.Properties["DriveType"].Value)) & (int)diskTypes) > 0)
                if (DiskDisconnected != null)
                    DiskDisconnected.Invoke(drive);
        }

        private void Connected(object sender, EventArrivedEventArgs e)
        {
            var disk = e.NewEvent.Properties["TargetInstance"].Value as ManagementBaseObject;
            var drive = new DriveInfo(disk.Properties["Name"].Value.ToString());

            // A DriveType number n maps to the DiskTypes bit 2^n; for example, Removable (2) gives
            // 4, which is DiskTypes.Removable.
            if (((int)Math.Pow(2, (int)drive.DriveType) & (int)diskTypes) > 0)
                if (DiskConnected != null)
                    DiskConnected.Invoke(drive);
        }

        public event DiskConnectedEventHandler DiskConnected;

        public event DiskConnectedEventHandler DiskDisconnected;

        DiskTypes diskTypes;
        public DiskTypes DiskTypesFilter
        {
            get { return diskTypes; }
            set { diskTypes = value; }
        }
    }
}
