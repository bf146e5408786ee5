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
    /// Vnitřní souřadnice jsou metry Mercatorova zobrazení, Y roste k jihu (jako čísla řádků dlaždic).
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
                return Enumerable.Range(0, maxZoom + 1)
                    .Select(z => new ZoomLevel(z, new Size(MercatorProjection.WorldSize / (1L << z), MercatorProjection.WorldSize / (1L << z))));
            }
        }

        public override Size TileDIPSize { get { return new Size(256, 256); } }
        public override string SourceName { get { return sourceName; } }
        public override string UniqueName { get { return uniqueName; } }

        public override Point GetTileCoordinates(Point internalPoint, int zoomLevel)
        {
            double n = 1L << zoomLevel;
            return new Point(
                (internalPoint.X + MercatorProjection.WorldSize / 2) / MercatorProjection.WorldSize * n,
                (internalPoint.Y + MercatorProjection.WorldSize / 2) / MercatorProjection.WorldSize * n);
        }

        public override Uri GetTileUrl(TileId tile)
        {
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
            return tile.X >= 0 && tile.X < n && tile.Y >= 0 && tile.Y < n;
        }

        readonly string sourceName;
        readonly string uniqueName;
        readonly int maxZoom;
        readonly string urlPattern;
        readonly MercatorProjection projection = new MercatorProjection();
    }

    /// <summary>
    /// Sférický Mercator (EPSG:3857) s osou Y obrácenou k jihu.
    /// </summary>
    public class MercatorProjection : IMapProjection
    {
        public const double EarthRadius = 6378137;
        public const double WorldSize = 2 * Math.PI * EarthRadius;

        public Point ToInternal(GpsCoordinates gps)
        {
            double lat = gps.LatTotalDegree * Math.PI / 180;
            return new Point(
                EarthRadius * gps.LonTotalDegree * Math.PI / 180,
                -EarthRadius * Math.Log(Math.Tan(Math.PI / 4 + lat / 2)));
        }

        public GpsCoordinates ToGpsCoordinates(Point internalCoordinates)
        {
            double lat = 2 * Math.Atan(Math.Exp(-internalCoordinates.Y / EarthRadius)) - Math.PI / 2;
            return new GpsCoordinates(lat * 180 / Math.PI, internalCoordinates.X / EarthRadius * 180 / Math.PI);
        }
    }
}
