/*
 * Checks the OSM tile source's projection, zoom levels, URL filling and tile range, then the
 * custom web source. The custom source rewrites its URL pattern, rebuilds its zoom levels before
 * raising Changed, and survives an XML serialization round trip.
 */
using System;
using System.Linq;
using System.Windows;
using Calririx.Common;
using Calririx.Maps.Sources;
using Xunit;

namespace Calririx.Maps.Tests
{
    public class OsmMapSourceTests
    {
        [Fact]
        public void ProjectsGpsToTheOsmTileGrid()
        {
            var source = new OsmMapSource("Local", "local", 18, "http://127.0.0.1/{z}/{x}/{y}.png");
            var prague = new GpsCoordinates(50.0755, 14.4378);

            // At zoom 10 the grid is 1024 tiles per side. x = (14.4378 + 180)/360 × 1024 ≈
            // 553.0675, and the fraction is the position within the tile.
            Point tile = source.GetTileCoordinates(source.Projection.ToInternal(prague), 10);

            Assert.Equal(553.0675, tile.X, 3);
            Assert.Equal(346.9499, tile.Y, 3);
            var back = source.Projection.ToGpsCoordinates(source.Projection.ToInternal(prague));
            Assert.Equal(50.0755, back.LatTotalDegree, 9);
            Assert.Equal(14.4378, back.LonTotalDegree, 9);
            var zoom10 = source.ZoomLevels.Single(z => z.Num == 10);
            // Internal coordinates span 1 per side, so a zoom-10 tile is 1/1024 wide.
            Assert.Equal(1.0 / 1024, zoom10.InternalTileSize.Width, 12);
            // A maximum zoom of 18 gives the levels 0 through 18, which is 19 levels.
            Assert.Equal(19, source.ZoomLevels.Count());
        }

        [Fact]
        public void FillsTheUrlAndKnowsWhichTilesExist()
        {
            var source = new OsmMapSource("Local", "local", 2, "http://127.0.0.1/{z}/{x}/{y}.png");

            // TileId(3, 1, 2) fills x = 3, y = 1 and z = 2.
            Assert.Equal(new Uri("http://127.0.0.1/2/3/1.png"), source.GetTileUrl(new TileId(3, 1, 2)));
            // Zoom 2 has 4 tiles per side, so x and y run 0 to 3. An x of 4, a y of −1 and zoom 3,
            // which is past the maximum of 2, are all unavailable.
            Assert.True(source.IsTileAvailable(new TileId(3, 3, 2)));
            Assert.False(source.IsTileAvailable(new TileId(4, 0, 2)));
            Assert.False(source.IsTileAvailable(new TileId(0, -1, 2)));
            Assert.False(source.IsTileAvailable(new TileId(0, 0, 3)));
        }

        [Fact]
        public void CustomSourceCorrectsItsPatternAndDelegatesToOsm()
        {
            var source = new CustomWebMapSource();
            source.SourceNameSerializable = "Local";
            source.Type = CustomWebMapType.MercatorOSM;
            source.MaxZoom = 5;
            // With no UrlPattern set yet, the source is invalid and gives no URL.
            Assert.True(source.IsInvalid);
            Assert.Null(source.GetTileUrl(new TileId(1, 1, 1)));

            int zoomLevelsWhenChanged = -1;
            // The count is taken inside the handler, to prove the zoom levels are already rebuilt
            // when Changed fires.
            source.Changed += (s, e) => zoomLevelsWhenChanged = source.ZoomLevels.Count();

            // [Z], ${x} and the bare /y/ are all read as placeholders, as the expected URL /4/5/6/
            // shows.
            source.UrlPattern = "http://127.0.0.1/[Z]/${x}/y/tile.png";

            // MaxZoom 5 gives the levels 0 through 5, which is 6 levels.
            Assert.Equal(6, zoomLevelsWhenChanged);
            Assert.False(source.IsInvalid);
            Assert.Equal(new Uri("http://127.0.0.1/4/5/6/tile.png"), source.GetTileUrl(new TileId(5, 6, 4)));
            Assert.Equal(6, source.ZoomLevels.Count());

            var writer = new System.IO.StringWriter();
            // Serializing and deserializing through XmlSerializer keeps the validity, the unique
            // name and the URL.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CustomWebMapSource));
            serializer.Serialize(writer, source);
            var copy = (CustomWebMapSource)serializer.Deserialize(new System.IO.StringReader(writer.ToString()));
            Assert.False(copy.IsInvalid);
            Assert.Equal(source.UniqueName, copy.UniqueName);
            Assert.Equal(source.GetTileUrl(new TileId(5, 6, 4)), copy.GetTileUrl(new TileId(5, 6, 4)));
        }

        [Fact]
        public void CustomSourceKeepsTheCaseOfItsAddress()
        {
            var source = new CustomWebMapSource();
            source.SourceNameSerializable = "Local";
            source.Type = CustomWebMapType.MercatorOSM;

            // Placeholders are rewritten to lower-case braces, while the rest of the address,
            // query included, keeps its case.
            source.UrlPattern = "http://127.0.0.1/Tiles/{Z}/[X]/${y}.png?apiKey=AbC";

            Assert.Equal("http://127.0.0.1/Tiles/{z}/{x}/{y}.png?apiKey=AbC", source.UrlPattern);
            Assert.Equal("http://127.0.0.1/Tiles/4/5/6.png?apiKey=AbC", source.GetTileUrl(new TileId(5, 6, 4)).AbsoluteUri);
        }
    }
}
