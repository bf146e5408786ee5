/*
 * Represents one asynchronous request for a map tile and exposes its progress as bindable
 * properties. The constructor hands the producer an updater with three callbacks: one attaches a
 * download task, one records where the tile came from, and one completes the request with an image
 * or an exception. Once a download task is attached, its completion becomes either a decoded,
 * frozen BitmapImage or the failure that stopped it. Property-change and Completed notifications
 * are posted to the SynchronizationContext captured at construction, or raised directly if there
 * was none.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.IO;
using System.Threading;
using Calririx.Maps.Downloader;

namespace Calririx.Maps
{
    public class GetTileTask : INotifyPropertyChanged
    {
        public GetTileTask(TileId tile, Action<DownloadTask> cancelDownload, out GetTileTaskUpdater updater)
        {
            this.id = tile;
            this.cancelDownload = cancelDownload;
            // Captured on the creating thread so that notifications are delivered on that context.
            this.syncContext = SynchronizationContext.Current;

            Action<DownloadTask> updateDownloadTask = t => DownloadTask = t;
            Action<GetTileSource> updateSource = src => Source = src;

            updater = new GetTileTaskUpdater(updateDownloadTask,
                updateSource, Complete);
        }

        public event EventHandler Completed;
        public event PropertyChangedEventHandler PropertyChanged;

        public DownloadTask DownloadTask
        {
            get { return downloadTask; }
            // Subscribing first and then checking IsCompleted covers a download that finished
            // before or during the subscription. downloadHandled keeps the handler body from
            // running twice if both paths fire. A cancellation requested before any download task
            // existed is carried out here.
            protected set
            {
                downloadTask = value;
                downloadTask.Completed += downloadTask_Completed;
                if (downloadTask.IsCompleted)
                    downloadTask_Completed(downloadTask, EventArgs.Empty);

                if (isCancelled)
                    CancelDownload();

                OnPropertyChanged("DownloadTask");
            }
        }
        

        /// <summary>
        /// Null on success; Complete sets it before IsCompleted becomes true.
        /// </summary>
        public Exception Exception
        {
            get
            {
                return exception;
            }
            set
            {
                exception = value;
                OnPropertyChanged("Exception");
            }
        }



        public BitmapImage Image
        {
            get
            {
                return image;
            }
            protected set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }
        public GetTileSource Source
        {
            get
            {
                return source;
            }
            protected set
            {
                source = value;
                OnPropertyChanged("Source");
            }
        }

        public TileId TileId
        {
            get
            {
                return id;
            }
        }

        public bool IsCompleted
        {
            get { return isCompleted; }
            protected set
            {
                isCompleted = value;
                OnPropertyChanged("IsCompleted");
            }
        }



        /// <summary>
        /// Without a download task yet, only the flag is set, and the DownloadTask setter performs
        /// the cancellation later. Cancelling does not complete this task by itself.
        /// </summary>
        public void CancelDownload()
        {
            isCancelled = true;
            if(DownloadTask != null)
                this.cancelDownload(DownloadTask);
        }

        /// <summary>
        /// The task itself is passed as the posted state, so handlers receive it as sender.
        /// </summary>
        protected void OnCompleted()
        {
            if (Completed != null)
            {
                if (syncContext != null)
                    syncContext.Post((o) => Completed(o, EventArgs.Empty), this);
                else
                    Completed(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// Image and Exception are set before IsCompleted and Completed, so anything reacting to
        /// either finds the result already in place.
        /// </summary>
        private void Complete(BitmapImage image, Exception e)
        {
            this.Image = image;
            this.Exception = e;
            IsCompleted = true;
            OnCompleted();
        }

        /// <summary>
        /// Unsubscribes first, so a later Completed from the same download is ignored. The
        /// Interlocked exchange lets only the first caller through, whether it came from the event
        /// or from the setter's direct call. A download exception takes precedence over the data;
        /// otherwise a decoding error, such as bytes that are not a valid image, becomes this
        /// task's exception.
        /// </summary>
        private void downloadTask_Completed(object sender, EventArgs e)
        {
            downloadTask.Completed -= downloadTask_Completed;
            if (Interlocked.Exchange(ref downloadHandled, 1) == 1)
                return;

            if (downloadTask.Exception != null)
            {
                Complete(null, downloadTask.Exception);
                return;
            }

            BitmapImage bmp;
            try
            {
                bmp = ReadBitmap(downloadTask.Data);
            }
            catch (Exception ex)
            {
                Complete(null, ex);
                return;
            }

            Complete(bmp, null);
        }
        
        /// <summary>
        /// Post delivers the event asynchronously, so a handler may run after later property values
        /// have already been set.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                if (syncContext != null)
                    syncContext.Post(o => PropertyChanged(o, new PropertyChangedEventArgs(propertyName)), this);
                else
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// With OnLoad, EndInit reads the whole stream, so the MemoryStream is not needed once this
        /// returns. Freeze makes the bitmap read-only and usable from other threads, which matters
        /// because decoding runs on whichever thread invokes downloadTask_Completed.
        /// </summary>
        private BitmapImage ReadBitmap(byte[] data)
        {
            MemoryStream stream = new MemoryStream(data);
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.StreamSource = stream;
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            bmp.EndInit();
            bmp.Freeze();

            return bmp;
        }

        private Action<DownloadTask> cancelDownload;
        private DownloadTask downloadTask;
        private Exception exception;
        private TileId id;
        private BitmapImage image;
        private bool isCompleted;
        private bool isCancelled;
        /// <summary>
        /// 0 until the download's completion has been handled, then 1; it is an int so
        /// Interlocked.Exchange can be used on it.
        /// </summary>
        private int downloadHandled;
        private GetTileSource source;
        private SynchronizationContext syncContext;
    }
}
