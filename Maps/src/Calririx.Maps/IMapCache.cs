/*
 * Contract for a persistent tile cache keyed by map source name and tile id. WebMapProvider reads
 * from it with an accept-expired flag and writes each downloaded image together with its download
 * time.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using Calririx.Maps.Cache;

namespace Calririx.Maps
{
    public interface IMapCache
    {
        GetCachedTileResult GetTile(string mapSource, TileId tile, bool returnIfExpired);
        void AddToCache(string mapName, TileId tile, BitmapImage image, DateTime downloadTime);
        void Clear();
    }

}
