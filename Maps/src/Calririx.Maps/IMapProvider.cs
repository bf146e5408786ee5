/*
 * Contracts that let the map display request tiles and coordinates without knowing where the tiles
 * come from. A provider produces tile tasks and converts points to tile coordinates, a projection
 * converts between GPS coordinates and internal points, and a source describes a map's names, zoom
 * levels and tile size.
 */
using System.Collections.Generic;
using System.Windows;

namespace Calririx.Maps
{
    public interface IMapProvider
    {
        Size TileDIPSize { get; }
        IEnumerable<ZoomLevel> ZoomLevels { get; }

        IMapProjection Projection { get; }

        GetTileTask GetTile(TileId id, Downloader.DownloadTaskPriority priority, NetworkMode mode);
        Point GetTileCoordinates(Point point, int zoomLevel);
        bool IsTileAvailable(TileId id);

        void Abort();
    }

    public interface IMapProjection
    {
        Point ToInternal(Common.GpsCoordinates gps);
        Common.GpsCoordinates ToGpsCoordinates(Point internalCoordinates);
    }

    public interface IMapSource
    {
        string SourceName { get; }
        string UniqueName { get; }
        IEnumerable<ZoomLevel> ZoomLevels { get; }
        Size TileDIPSize { get; }
    }
}
