/*
 * Holds the state of one download and reports each change through PropertyChanged. Outside code
 * can only read the state, apart from Tag. The constructor returns a DownloadTaskUpdater built
 * from closures over this instance's protected setters, so whoever holds the updater writes
 * progress, data, errors and completion. Setting IsCompleted to true also raises Completed.
 */
using System;
using System.ComponentModel;

namespace Calririx.Maps.Downloader
{
    /// <summary>
    /// Class contains info about image we download.
    /// And holds image data.
    /// </summary>
    public class DownloadTask : INotifyPropertyChanged
    {
        byte[] data;
        Exception exception;
        bool isCompleted;
        DownloadTaskPriority priority;
        long receivedBytes;
        DownloadTaskState state;
        object tag;
        long totalBytes;
        Uri uri;


        /// <summary>
        /// Uri, Priority and Tag go through their setters and raise PropertyChanged, but no handler
        /// can be attached yet at that point. A new updater is created for each task, and it is the
        /// only route from outside to the protected setters.
        /// </summary>
        public DownloadTask(Uri url, DownloadTaskPriority priority, object tag, out DownloadTaskUpdater updater)
        {
            Uri = url;
            Priority = priority;
            Tag = tag;
            Action<DownloadTaskState> updateState = val => 
                State = val;
            Action<DownloadTaskPriority> updatePriority = val => 
                Priority = val;
            Action<long> updateTotalBytes = val => 
                TotalBytes = val;
            Action<long> updateReceivedBytes = val => 
                ReceivedBytes = val;
            Action<byte[]> updateData = val => 
                Data = val;
            Action<Exception> updateException = val => 
                Exception = val;
            // Ignores its argument and always sets IsCompleted to true, so the updater can mark a
            // task complete but never reset it.
            Action<bool>completed = val=> 
                IsCompleted = true;
            updater = new DownloadTaskUpdater(
                updateState, 
                updatePriority, 
                updateTotalBytes, 
                updateReceivedBytes, 
                updateData, 
                updateException,
                completed);
        }


        /// <summary>
        /// Same as the full constructor with a null Tag.
        /// </summary>
        public DownloadTask(Uri url, DownloadTaskPriority priority, out DownloadTaskUpdater updater)
            : this(url,priority,null,out updater)
        {
        }

        //=========================
        //PROPERTY VALUES
        #region Properties

        public event EventHandler Completed;

        protected void OnCompleted()
        {
            if(Completed != null)
                Completed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Data, vyvolá PropertyChanged
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            protected set { data = value; OnPropertyChanged("Data"); }
        }

        /// <summary>
        /// Exception, vyvolá PropertyChanged
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
            protected set { exception = value; OnPropertyChanged("Exception"); }
        }

        public bool IsCompleted
        {
            get { return isCompleted; }
            // PropertyChanged is raised before Completed, and Completed only when the new value is
            // true. Each assignment of true raises Completed again, even if the task was already
            // complete.
            protected set { 
                isCompleted = value; OnPropertyChanged("IsCompleted"); 
                if (isCompleted) 
                    OnCompleted(); }
        }

        /// <summary>
        /// Priorita, vyvolá PropertyChanged
        /// </summary>
        public DownloadTaskPriority Priority
        {
            get { return priority; }
            protected set { priority = value; OnPropertyChanged("Priority"); }
        }

        /// <summary>
        /// Získané byty, vyvolá PropertyChanged
        /// </summary>
        public long ReceivedBytes
        {
            get { return receivedBytes; }
            protected set { receivedBytes = value; OnPropertyChanged("ReceivedBytes"); }
        }

        /// <summary>
        /// Stav, vyvolá PropertyChanged
        /// </summary>
        public DownloadTaskState State
        {
            get { return state; }
            protected set { state = value; OnPropertyChanged("State"); }
        }

        /// <summary>
        /// Uživatelský tag, vyvolá PropertyChanged
        /// </summary>
        public object Tag
        {
            get { return tag; }
            // The only publicly settable property, so callers can attach or replace their own
            // object at any time. DownloadScheduler.RemoveWithTag matches this value by reference.
            set { tag = value; OnPropertyChanged("Tag"); }
        }

        /// <summary>
        /// Očekávaná datová velikost, vyvolá PropertyChanged
        /// </summary>
        public long TotalBytes
        {
            get { return totalBytes; }
            protected set { totalBytes = value; OnPropertyChanged("TotalBytes"); }
        }

        /// <summary>
        /// URI, vyvolá PropertyChanged
        /// </summary>
        public Uri Uri
        {
            get { return uri; }
            protected set { uri = value; OnPropertyChanged("Uri"); }
        }
        #endregion

        //=========================
        //NOTIFY PROPERTY CHANGED EVENT
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
