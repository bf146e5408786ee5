/*
 * Describes an OpenStreetMap-style tile source that is built from a URL pattern and a maximum
 * zoom. Geographic points are projected into the unit square by MercatorProjection.
 * GetTileCoordinates scales such a point to tile units, and GetTileUrl fills the pattern's
 * placeholders for one tile. IsTileAvailable accepts only zoom 0..maxZoom and columns and rows
 * below 2^zoom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Calririx.Common;

namespace Calririx.Maps.Sources
{
    /// <summary>
    /// Webový zdroj map v dlaždicích OpenStreetMap: sférický Mercator, úrovně 0..maxZoom, 2^z × 2^z dlaždic na úrovni z.
    /// Vnitřní souřadnice: svět je čtverec [0,1] × [0,1], Y roste k jihu (jako čísla řádků dlaždic).
    /// </summary>
    public class OsmMapSource : WebMapSource
    {
        public OsmMapSource(string sourceName, string uniqueName, int maxZoom, string urlPattern)
        {
            this.sourceName = sourceName;
            this.uniqueName = uniqueName;
            this.maxZoom = maxZoom;
            this.urlPattern = urlPattern;
        }

        public override IMapProjection Projection { get { return projection; } }

        public override IEnumerable<ZoomLevel> ZoomLevels
        {
            get
            {
                // One level is produced for each zoom 0..maxZoom, and each tile's side is 1/2^z of
                // the world, for example 0.25 at zoom 2.
                return Enumerable.Range(0, maxZoom + 1)
                    .Select(z => new ZoomLevel(z, new Size(1.0 / (1L << z), 1.0 / (1L << z))));
            }
        }

        public override Size TileDIPSize { get { return new Size(256, 256); } }
        public override string SourceName { get { return sourceName; } }
        public override string UniqueName { get { return uniqueName; } }

        public override Point GetTileCoordinates(Point internalPoint, int zoomLevel)
        {
            // At zoom 2 the point (0.3, 0.6) becomes (1.2, 2.4), which lies in column 1, row 2.
            double n = 1L << zoomLevel;
            return new Point(internalPoint.X * n, internalPoint.Y * n);
        }

        public override Uri GetTileUrl(TileId tile)
        {
            // Invariant culture keeps the numbers free of culture-specific formatting.
            // Placeholders that are missing from the pattern are simply left out.
            return new Uri(urlPattern
                .Replace("{x}", tile.X.ToString(CultureInfo.InvariantCulture))
                .Replace("{y}", tile.Y.ToString(CultureInfo.InvariantCulture))
                .Replace("{z}", tile.Zoom.ToString(CultureInfo.InvariantCulture)));
        }

        public override bool IsTileAvailable(TileId tile)
        {
            if (tile.Zoom < 0 || tile.Zoom > maxZoom)
                return false;
            long n = 1L << tile.Zoom;
            // At zoom 3 the valid columns and rows are 0..7.
            return tile.X >= 0 && tile.X < n && tile.Y >= 0 && tile.Y < n;
        }

        readonly string sourceName;
        readonly string uniqueName;
        readonly int maxZoom;
        readonly string urlPattern;
        readonly MercatorProjection projection = new MercatorProjection();
    }

    /// <summary>
    /// Sférický Mercator normovaný na čtverec světa [0,1] × [0,1]: X od 180° západně, Y od severního okraje k jihu.
    /// </summary>
    public class MercatorProjection : IMapProjection
    {
        public Point ToInternal(GpsCoordinates gps)
        {
            // Longitude -180 maps to X 0 and +180 maps to X 1. Latitude 0 maps to Y 0.5. Latitudes
            // beyond about ±85.05° fall outside [0,1].
            double lat = gps.LatTotalDegree * Math.PI / 180;
            return new Point(
                (gps.LonTotalDegree + 180) / 360,
                (1 - Math.Log(Math.Tan(Math.PI / 4 + lat / 2)) / Math.PI) / 2);
        }

        public GpsCoordinates ToGpsCoordinates(Point internalCoordinates)
        {
            // This inverts ToInternal, so Y 0.5 yields latitude 0.
            double lat = 2 * Math.Atan(Math.Exp((1 - 2 * internalCoordinates.Y) * Math.PI)) - Math.PI / 2;
            return new GpsCoordinates(lat * 180 / Math.PI, internalCoordinates.X * 360 - 180);
        }
    }
}
