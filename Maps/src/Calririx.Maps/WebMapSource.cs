using System;
using System.Collections.Generic;
using System.Windows;

namespace Calririx.Maps
{
    /// <summary>
    /// Zdroj map, jehož dlaždice se stahují z webu.
    /// </summary>
    public abstract class WebMapSource : IMapSource
    {
        public abstract IMapProjection Projection { get; }
        public abstract IEnumerable<ZoomLevel> ZoomLevels { get; }
        public abstract Size TileDIPSize { get; }
        public abstract string SourceName { get; }
        /// <summary>
        /// The provider uses UniqueName as the persistent cache key. Two sources sharing a name
        /// would read each other's tiles.
        /// </summary>
        public abstract string UniqueName { get; }

        /// <summary>
        /// Převede vnitřní souřadnice na souřadnice dlaždic dané úrovně (celá část = číslo dlaždice).
        /// </summary>
        public abstract Point GetTileCoordinates(Point internalPoint, int zoomLevel);
        public abstract Uri GetTileUrl(TileId tile);
        public abstract bool IsTileAvailable(TileId tile);
    }

    /// <summary>
    /// Projekce neplatného zdroje: nepromítá nic.
    /// </summary>
    public class EmptyProjection : IMapProjection
    {
        public Point ToInternal(Common.GpsCoordinates gps)
        {
            return new Point(double.NaN, double.NaN);
        }

        public Common.GpsCoordinates ToGpsCoordinates(Point internalCoordinates)
        {
            return new Common.GpsCoordinates(double.NaN, double.NaN);
        }
    }
}
