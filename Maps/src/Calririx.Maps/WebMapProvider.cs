/*
 * Supplies map tiles from an in-memory cache, a persistent cache or the web, and renders tile
 * bitmaps from a XAML template. GetTile returns a GetTileTask at once and queues the lookup on an
 * AsyncProcessing instance. The lookup tries the RAM cache, then the persistent cache, then a
 * download through a private Downloader unless the network mode is Offline. When a downloaded
 * tile's task completes without an exception, a second queued step stores its image in both
 * caches, while the WebMapSource answers the geometry and naming questions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using Calririx.Maps.Downloader;
using System.Windows.Media;

namespace Calririx.Maps
{
    /// <summary>
    /// Pairs a zoom level number with the size of one tile in internal coordinates.
    /// </summary>
    public struct ZoomLevel
    {
        public ZoomLevel(int num, Size tileSize)
            : this()
        {
            this.Num = num;
            this.InternalTileSize = tileSize;
        }

        public Size InternalTileSize { get; private set; }
        public int Num { get; private set; }
    }
    
    public static class TileGenerator
    {
        private static Lazy<TileTemplate> template = new Lazy<TileTemplate>();

        /// <summary>
        /// All calls share one lazily created template, so each call overwrites its DataContext
        /// before layout. The layout size is the pixel size in device-independent units; for
        /// example, 512 pixels at 192 dpi give 256 units, so the rendered bitmap fills exactly
        /// pixelWidth by pixelHeight pixels.
        /// </summary>
        public static BitmapSource Generate(TileGeneratorArgs args, int pixelWidth, int pixelHeight, double dpi)
        {
            template.Value.DataContext = args;

            Size desiredSize = new Size(pixelWidth/dpi*96.0, pixelHeight/dpi*96.0);
            template.Value.Measure(desiredSize);
            template.Value.Arrange(new Rect(desiredSize));
            template.Value.UpdateLayout();
            
            RenderTargetBitmap bitmap = new RenderTargetBitmap(
                pixelWidth, pixelHeight,
                dpi, dpi,
                PixelFormats.Pbgra32);
            bitmap.Render(template.Value);

            return bitmap;
        }
    }

    public class WebMapProvider : IMapProvider
    {
        /// <summary>
        /// source must not be null, while cache is stored unchecked; the downloader and its worker
        /// thread are created here.
        /// </summary>
        public WebMapProvider(IMapCache cache, WebMapSource source, IDownloadLogger logger)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            this.cache = cache;
            this.source = source;

            CreateDownloader(logger);
        }

        public WebMapSource Source
        {
            get { return this.source; }
        }

        public Size TileDIPSize
        {
            get { return this.source.TileDIPSize; }
        }

        public IEnumerable<ZoomLevel> ZoomLevels
        {
            get { return this.source.ZoomLevels; }
        }

        public IMapProjection Projection
        {
            get { return this.source.Projection; }
        }

        public Point GetTileCoordinates(Point point, int zoom)
        {
            return source.GetTileCoordinates(point, zoom);
        }

        /// <summary>
        /// The returned task is still incomplete: its Source, DownloadTask and result arrive later
        /// through the updater, from the queued lookup. Cancel is handed to the task so its
        /// CancelDownload reaches this provider's downloader.
        /// </summary>
        public GetTileTask GetTile(TileId tile, DownloadTaskPriority priority, NetworkMode mode)
        {
            GetTileTaskUpdater updater;
            var task = new GetTileTask(tile, Cancel, out updater);

            asyncProcessing.StartAsync(() =>
                { return GetTileInternal(tile, priority, mode, task, updater);},
                null);

            return task;
        }

        /// <summary>
        /// Lookup order is the RAM cache, then the persistent cache, then the network. Offline and
        /// DataSaving accept expired entries from the persistent cache, and Offline never downloads
        /// but completes with an exception instead. A hit in the persistent cache is copied into
        /// the RAM cache. Any exception thrown during the lookup completes the task with that
        /// exception.
        /// </summary>
        private object GetTileInternal(TileId tile, DownloadTaskPriority priority, NetworkMode mode, GetTileTask result, GetTileTaskUpdater updater)
        {
            try
            {
                var cachedImage = ramCache.GetTile(tile);
                if (cachedImage != null)
                {
                    updater.updateSource(GetTileSource.RamCache);
                    updater.completed(cachedImage, null);
                    return null;
                }

                bool returnIfExpired = false;
                if (mode == NetworkMode.Offline || mode == NetworkMode.DataSaving)
                    returnIfExpired = true;

                var cacheResult = cache.GetTile(this.source.UniqueName, tile, returnIfExpired);

                if (!cacheResult.IsTileEmpty)
                {
                    updater.updateSource(GetTileSource.Cache);
                    updater.completed(cacheResult.Tile, null);
                    ramCache.AddTile(tile, cacheResult.Tile);
                }
                else if (mode != NetworkMode.Offline)
                {
                    // Subscribed before the download starts so the finished tile can be written to
                    // both caches. The handler also runs for failed tiles, which CompleteDownload
                    // skips.
                    result.Completed += new EventHandler(result_Completed);

                    var task = downloader.Download(this.source.GetTileUrl(tile), priority);

                    updater.updateSource(GetTileSource.Network);
                    // Handing over the download task lets GetTileTask decode the bytes when the
                    // download completes, or at once if it has already completed.
                    updater.updateDonwloadTask(task);
                }
                else
                {
                    updater.completed(null, new Exception(string.Format("There is no possibility how to get map tile.  NetworkMode:{0}", mode.ToString())));
                }
            }
            catch (Exception ex)
            {
                updater.completed(null, ex);
            }

            return null;
        }

        /// <summary>
        /// Runs wherever GetTileTask raises Completed, which may be its captured context; the cache
        /// writes are queued back onto asyncProcessing.
        /// </summary>
        void result_Completed(object sender, EventArgs e)
        {
            asyncProcessing.StartAsync(() =>
                {
                    return CompleteDownload(sender as GetTileTask);
                },
                null);
        }

        /// <summary>
        /// Stores the image with the current local time as its download time; tiles that ended with
        /// an exception are not cached.
        /// </summary>
        private object CompleteDownload(GetTileTask task)
        {
            task.Completed -= result_Completed;

            if (task != null)
            {
                if (task.Exception != null)
                    return null;

                cache.AddToCache(this.source.UniqueName, task.TileId, task.Image, DateTime.Now);

                ramCache.AddTile(task.TileId, task.Image);
            }

            return null;
        }

        public bool IsTileAvailable(TileId id)
        {
            return this.source.IsTileAvailable(id);
        }

        private void Cancel(DownloadTask task)
        {
            downloader.CancelDownload(task);
        }

        /// <summary>
        /// Builds a scheduler from a NoOverloadProtection and a MultiTimer and starts a downloader
        /// on it, so each provider owns a separate downloader.
        /// </summary>
        private void CreateDownloader(IDownloadLogger logger)
        {
            IOverloadProtection overloadProtection = new NoOverloadProtection();
            DownloadScheduler scheduler = new DownloadScheduler(overloadProtection, new MultiTimer());
            downloader = new Downloader.Downloader(scheduler, logger);
        }



        /// <summary>
        /// Stops the downloader's worker thread, after which this provider processes no further
        /// downloads.
        /// </summary>
        public void Abort()
        {
            downloader.Abort();
        }

        private IMapCache cache;
        private Downloader.Downloader downloader;
        private WebMapSource source;
        private RamCache ramCache = new RamCache(1000);
        private Common.AsyncProcessing<object> asyncProcessing = new Common.AsyncProcessing<object>(Common.AsyncProcessingMode.SingleThread);
    }
}
