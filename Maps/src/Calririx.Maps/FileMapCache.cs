/*
 * Stores tiles as PNG files under {directory}/{source}/{zoom}/{x}/{y}.png and uses each file's
 * last write time as the tile's download time. AddToCache writes the file and then stamps it with
 * the given download time. GetTile adds the source's expiration period to that stamp to decide
 * whether the tile is stale. Per-source settings live in a dictionary that is guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Calririx.Maps.Cache;

namespace Calririx.Maps
{
    /// <summary>
    /// Trvalá cache dlaždic v adresáři: {adresář}/{zdroj}/{z}/{x}/{y}.png, čas stažení je čas zápisu souboru.
    /// Dlaždice vyprší po uplynutí doby platnosti svého zdroje (SourceEntity.ExpirationPeriod).
    /// </summary>
    public class FileMapCache : IMapCache
    {
        public FileMapCache(string directory, TimeSpan expirationPeriod)
        {
            this.directory = directory;
            this.expirationPeriod = expirationPeriod;
        }

        public GetCachedTileResult GetTile(string mapSource, TileId tile, bool returnIfExpired)
        {
            string file = GetPath(mapSource, tile);
            if (!File.Exists(file))
                return GetCachedTileResult.Failed(mapSource, tile);

            // For example, a tile stamped 10:00 with a one-day period expires at 10:00 the next
            // day. A source not seen before is given the constructor's default period.
            DateTime expirationDate = File.GetLastWriteTime(file) + GetSource(mapSource).ExpirationPeriod;
            // When returnIfExpired is set, a stale image is still returned, together with its past
            // expiration date.
            if (!returnIfExpired && expirationDate <= DateTime.Now)
                return GetCachedTileResult.Failed(mapSource, tile);

            BitmapImage image = new BitmapImage();
            using (var stream = File.OpenRead(file))
            {
                image.BeginInit();
                image.StreamSource = stream;
                // OnLoad decodes the whole stream during EndInit, so the image stays valid after
                // the using block closes the file.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
            }
            // A frozen bitmap is read-only and can be used from threads other than the one that
            // loaded it.
            image.Freeze();
            return new GetCachedTileResult(mapSource, tile, image, expirationDate);
        }

        public void AddToCache(string mapName, TileId tile, BitmapImage image, DateTime downloadTime)
        {
            // Only registers a new source with the default period; the returned entry is not
            // needed here.
            GetSource(mapName);
            string file = GetPath(mapName, tile);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = File.Create(file))
                encoder.Save(stream);
            // This runs after the stream is closed, so writing the file cannot override the stored
            // download time.
            File.SetLastWriteTime(file, downloadTime);
        }

        public void Clear()
        {
            lock (sources)
            {
                sources.Clear();
                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }

        private SourceEntity GetSource(string name)
        {
            lock (sources)
            {
                SourceEntity source;
                if (!sources.TryGetValue(name, out source))
                {
                    source = new SourceEntity { ID = sources.Count + 1, Name = name, ExpirationPeriod = expirationPeriod };
                    sources.Add(name, source);
                }
                return source;
            }
        }

        private string GetPath(string mapSource, TileId tile)
        {
            // Characters that are invalid in file names become underscores, so source "osm/base"
            // with X=3, Y=5 and zoom 2 is stored at {directory}/osm_base/2/3/5.png.
            string folder = new string(mapSource.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            return Path.Combine(directory, folder, tile.Zoom.ToString(), tile.X.ToString(), tile.Y + ".png");
        }

        private readonly string directory;
        private readonly TimeSpan expirationPeriod;
        private readonly Dictionary<string, SourceEntity> sources = new Dictionary<string, SourceEntity>();
    }
}
