/*
 * Tests GPX import and export below the view-model layer. Read calls GpxReader's private
 * Deserialize through reflection and fails unless it returns no error. Wrapper classes such as
 * GpxWaypoint then read the resulting gpxType. Write first sets the static SerializationOptions,
 * then builds a root gpxType and serializes it as 1.1 or through gpx1_0, by the version those
 * options chose. Round trips feed that XML back into Deserialize. Other tests cover geocache
 * defaults, symbol-name conversion and BoundsBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.Data.GPX;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using Calririx.GpxExplorer.Data.ImportExport;
using Xunit;

namespace Calririx.GpxExplorer.Tests
{
    // GPX import and export through what loads under Mono: GpxReader's deserialization (1.1, falling back to 1.0),
    // the GPX data classes, and the serialization GpxWriter runs. GpxReader.Load and GpxWriter.Write themselves
    // need the view models, which hold WPF colours.
    public class GpxImportExportTests
    {
        /// <summary>
        /// The expected time is built in UTC and turned into local time. The wrappers must
        /// therefore report local times on any machine's time zone.
        /// </summary>
        static readonly DateTime Start = new DateTime(2020, 5, 1, 8, 0, 0, DateTimeKind.Utc).ToLocalTime();

        static Stream Resource(string name)
        {
            // The sample files must be embedded under exactly these manifest names;
            // GetManifestResourceStream returns null for a name it does not find.
            return typeof(GpxImportExportTests).Assembly.GetManifestResourceStream(name);
        }

        // GpxReader.Load's first step
        static Exception Deserialize(Stream stream, out gpxType gpx)
        {
            // The out parameter travels through the args array: Invoke writes the deserialized
            // gpxType back into args[1]. Deserialize reports failure by returning the Exception
            // rather than throwing, and returns null on success.
            var args = new object[] { stream, null };
            var method = typeof(GpxReader).GetMethod("Deserialize", BindingFlags.NonPublic | BindingFlags.Instance);
            var ex = (Exception)method.Invoke(new GpxReader(), args);
            gpx = (gpxType)args[1];
            return ex;
        }

        static gpxType Read(Stream stream)
        {
            gpxType gpx;
            Assert.Null(Deserialize(stream, out gpx));
            return gpx;
        }

        // The serialization of GpxWriter.Write, on objects taken from the data classes as GetWaypoints does
        static string Write(IEnumerable<wptType> waypoints, gpxType source, bool geocaching)
        {
            // SerializationOptions is static state, so the export mode must be set before anything
            // is serialized. Its GpxVersion then decides whether the root is written directly or
            // through gpx1_0.
            if (geocaching)
                SerializationOptions.SetGeocachingExport();
            else
                SerializationOptions.SetDefaultExport();
            var root = new gpxType();
            // Waypoints pass through GpxWaypoint and back through GetUnderlayingObject, while
            // routes and tracks are reused as they are.
            root.wpt = waypoints.Select(w => (wptType)new GpxWaypoint(w).GetUnderlayingObject()).ToList();
            root.rte = source.rte;
            root.trk = source.trk;
            var ms = new MemoryStream();
            if (SerializationOptions.GpxVersion == GpxVersion.v1_1)
                new XmlSerializer(typeof(gpxType)).Serialize(ms, root);
            else
                new XmlSerializer(typeof(gpx1_0)).Serialize(ms, new gpx1_0(root));
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static gpxType Reread(string xml)
        {
            // The written XML is parsed again with the same Deserialize, so export output must be
            // readable as GPX 1.1 or 1.0.
            return Read(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        [Fact]
        public void ImportsGpx11WaypointsRouteTrackAndGeocache()
        {
            var gpx = Read(Resource("Sample11.gpx"));

            // The first waypoint carries a geocache extension. The second tests a symbol name with
            // a comma and slash.
            var wpt = new GpxWaypoint(gpx.wpt[0]);
            Assert.Equal("GC1234", wpt.Name);
            Assert.Equal(16.6, wpt.Position.LonTotalDegree, 6);
            Assert.Equal(250.5, (double)wpt.Elevation.Value, 6);
            Assert.Equal(Start, wpt.Time);
            Assert.Equal("http://example.com/gc1234", wpt.Link.Url);
            Assert.Equal("Listing", wpt.Link.Text);
            Assert.Equal(WaypointSymbol.Geocache, wpt.Symbol);
            Assert.Equal(WaypointSymbol.Navaid_GreenWhite, new GpxWaypoint(gpx.wpt[1]).Symbol);

            var cache = wpt.Geocache;
            Assert.Equal("Hidden Tree", cache.Name);
            Assert.Equal("Alice", cache.Author);
            Assert.Equal(GeocacheType.Multi, cache.Type);
            Assert.Equal(GeocacheSize.Small, cache.Size);
            Assert.Equal(2.5f, cache.Difficulty);
            Assert.Equal(3f, cache.Terrain);
            Assert.Equal("Under the root", cache.Hint);

            var rte = gpx.rte.Single();
            Assert.Equal(DisplayColor_t.Red, rte.extensions.routeExtension.DisplayColor);
            // Elevation is nullable: a route point without one must give null, not 0.
            Assert.Null(new GpxRoutePoint(rte.rtept[0]).Elevation);
            Assert.Equal(300, (double)new GpxRoutePoint(rte.rtept[1]).Elevation.Value, 6);

            var trk = gpx.trk.Single();
            Assert.Equal(DisplayColor_t.DarkBlue, trk.extensions.trackExtension.DisplayColor);
            Assert.Equal(2, trk.trkseg.Count);
            // Points of the first of the two track segments; the second point must be one minute
            // after the start.
            var points = new GpxTrackSegment(trk.trkseg[0]).Points;
            Assert.Equal(Start.AddMinutes(1), points[1].Time);
            Assert.Equal(210, (double)points[1].Elevation.Value, 6);
        }

        [Fact]
        public void ImportFallsBackToGpx10()
        {
            // A file read through the GPX 1.0 path must come out as the same gpxType shape, so the
            // same wrappers read its link, time, geocache and track elevations.
            var gpx = Read(Resource("Sample10.gpx"));

            Assert.Equal("Pocket query", gpx.metadata.name);
            var wpt = new GpxWaypoint(gpx.wpt.Single());
            Assert.Equal("http://example.com/gc1234", wpt.Link.Url);
            Assert.Equal("Hidden Tree", wpt.Link.Text);
            Assert.Equal(Start, wpt.Time);
            Assert.Equal(GeocacheType.Traditional, wpt.Geocache.Type);
            Assert.Equal(GeocacheSize.Regular, wpt.Geocache.Size);
            Assert.Equal("Alice", wpt.Geocache.Author);
            Assert.Equal("Start", gpx.rte.Single().rtept[0].name);
            Assert.Equal(210, (double)new GpxTrackSegment(gpx.trk.Single().trkseg.Single()).Points[1].Elevation.Value, 6);
        }

        [Fact]
        public void ImportOfAnotherFormatReturnsTheError()
        {
            gpxType gpx;
            // A KML document is GPX of neither version: Deserialize must return an exception and
            // leave gpx null.
            var ex = Deserialize(new MemoryStream(Encoding.UTF8.GetBytes("<kml xmlns=\"http://www.opengis.net/kml/2.2\" />")), out gpx);

            Assert.NotNull(ex);
            Assert.Null(gpx);
        }

        [Fact]
        public void ExportAsGpx11KeepsTheImportedData()
        {
            var source = Read(Resource("Sample11.gpx"));

            // Plain export must write the GPX 1.1 namespace and version. Names, times, link text,
            // the geocache id and author, the route colour and points, and both track segments
            // must survive. The second symbol is written as its display name.
            var xml = Write(source.wpt, source, false);
            var gpx = Reread(xml);

            Assert.Contains("xmlns=\"http://www.topografix.com/GPX/1/1\"", xml);
            Assert.Contains("version=\"1.1\"", xml);
            var wpt = new GpxWaypoint(gpx.wpt[0]);
            Assert.Equal("GC1234", wpt.Name);
            Assert.Equal(Start, wpt.Time);
            Assert.Equal("Listing", wpt.Link.Text);
            Assert.Equal("Navaid, Green/White", gpx.wpt[1].sym);
            Assert.Equal(1234, gpx.wpt[0].extensions.geocache.id);
            Assert.Equal("Alice", wpt.Geocache.Author);
            Assert.Equal(2.5f, wpt.Geocache.Difficulty);
            Assert.Equal(DisplayColor_t.Red, gpx.rte[0].extensions.routeExtension.DisplayColor);
            Assert.Equal(2, gpx.rte[0].rtept.Count);
            Assert.Equal(2, gpx.trk[0].trkseg.Count);
            Assert.Equal(Start.AddMinutes(1), new GpxTrackSegment(gpx.trk[0].trkseg[0]).Points[1].Time);
        }

        [Fact]
        public void GeocachingExportWritesGpx10WithGroundspeak10()
        {
            var source = Read(Resource("Sample11.gpx"));

            // Geocaching export must write GPX 1.0 with only the 1.0 cache namespace, yet reread
            // values such as link, elevations, cache type and terrain must match the import.
            var xml = Write(source.wpt, source, true);
            var gpx = Reread(xml);

            Assert.Contains("xmlns=\"http://www.topografix.com/GPX/1/0\"", xml);
            Assert.Contains("http://www.groundspeak.com/cache/1/0", xml);
            Assert.DoesNotContain("http://www.groundspeak.com/cache/1/1", xml);
            var wpt = new GpxWaypoint(gpx.wpt[0]);
            Assert.Equal("http://example.com/gc1234", wpt.Link.Url);
            Assert.Equal(250.5, (double)wpt.Elevation.Value, 6);
            Assert.Equal("Hidden Tree", wpt.Geocache.Name);
            Assert.Equal(GeocacheType.Multi, wpt.Geocache.Type);
            Assert.Equal(3f, wpt.Geocache.Terrain);
            Assert.Equal(2, gpx.trk[0].trkseg.Count);
            Assert.Equal(300, (double)new GpxRoutePoint(gpx.rte[0].rtept[1]).Elevation.Value, 6);
        }

        [Fact]
        public void Gpx10CacheIdsSurviveExportAsGpx11()
        {
            var source = Read(Resource("Sample10.gpx"));

            // Starting from GPX 1.0, cache and owner ids must come out in 1.1 with their
            // idSpecified flags true, since XmlSerializer leaves a value out when its Specified
            // flag is false.
            var gpx = Reread(Write(source.wpt, source, false));

            var cache = gpx.wpt[0].extensions.geocache;
            Assert.True(cache.idSpecified);
            Assert.Equal(1234, cache.id);
            Assert.True(cache.owner.idSpecified);
            Assert.Equal(42, cache.owner.id);
        }

        [Fact]
        public void Gpx10CacheLogWaypointCanBeCleared()
        {
            // A GPX 1.0 cache log must accept null for its waypoint.
            var log = new cacheLogsLog1_0 { log_wpt = new cacheLogsLogLog_wpt1_0() };

            log.log_wpt = null;

            Assert.Null(log.log_wpt);
        }

        [Fact]
        public void GeocacheInfoAddedToAWaypointIsExportedAndReadBack()
        {
            // The same new geocache goes through both export modes. A geocache built from scratch,
            // not imported, must come back with every property.
            foreach (bool geocaching in new[] { false, true })
            {
                var waypoint = new GpxWaypoint();
                waypoint.Position = new GpsCoordinates(49.2, 16.6);
                waypoint.Name = "GC9999";
                waypoint.Geocache = new GeocacheInfoDefault()
                {
                    Name = "New cache",
                    Author = "Bob",
                    Terrain = 4.5f,
                    Difficulty = 1f,
                    Size = GeocacheSize.NotChosen,
                    Type = GeocacheType.MegaEvent,
                    Hint = "Bench",
                };
                var wpt = (wptType)waypoint.GetUnderlayingObject();

                var read = new GpxWaypoint(Reread(Write(new[] { wpt }, new gpxType(), geocaching)).wpt.Single()).Geocache;

                Assert.Equal("New cache", read.Name);
                Assert.Equal("Bob", read.Author);
                Assert.Equal(4.5f, read.Terrain);
                Assert.Equal(1f, read.Difficulty);
                Assert.Equal(GeocacheSize.NotChosen, read.Size);
                Assert.Equal(GeocacheType.MegaEvent, read.Type);
                Assert.Equal("Bench", read.Hint);
            }
        }

        [Fact]
        public void GeocacheWithoutTypeOrContainerHasNone()
        {
            // A fresh geocache must report null for Type and Size rather than a default enum
            // value.
            var cache = new GpxGeocache();

            Assert.Null(cache.Type);
            Assert.Null(cache.Size);
        }

        [Fact]
        public void GarminSymbolNamesConvertToWaypointSymbolsAndBack()
        {
            // Underscored enum names turn into display names with commas, parentheses or spaces.
            // Parsing ignores case and gives Unknown for names it does not know. The loop requires
            // every WaypointSymbol to survive a round trip through its name.
            Assert.Equal("Flag, Blue", Converter.SymbolToString(WaypointSymbol.Flag_Blue));
            Assert.Equal("City (Small)", Converter.SymbolToString(WaypointSymbol.City_Small));
            Assert.Equal("Golf Course", Converter.SymbolToString(WaypointSymbol.Golf_Course));
            Assert.Equal(WaypointSymbol.City_Small, Converter.StringToSymbol("city (small)"));
            Assert.Equal(WaypointSymbol.Unknown, Converter.StringToSymbol("Spaceship"));
            foreach (WaypointSymbol symbol in Enum.GetValues(typeof(WaypointSymbol)))
                Assert.Equal(symbol, Converter.StringToSymbol(Converter.SymbolToString(symbol)));
        }

        [Fact]
        public void BoundsTakeLongitudeAsXAndLatitudeAsY()
        {
            // An untouched builder stays empty, and adding its empty bounds must leave the result
            // unchanged.
            var empty = new BoundsBuilder();
            var builder = new BoundsBuilder();
            builder.AddPoint(new GpsCoordinates(49.3, 16.5));
            // A single point must give bounds of one point.
            Assert.True(builder.GetBounds().IsOnePoint);
            builder.AddPoint(new GpsCoordinates(49.1, 16.7));
            builder.Add(empty.GetBounds());

            var bounds = builder.GetBounds();

            Assert.True(empty.IsEmpty);
            Assert.False(builder.IsEmpty);
            Assert.False(bounds.IsOnePoint);
            // X is longitude and Y is latitude, so Min is (16.5, 49.1) and Max is (16.7, 49.3).
            Assert.Equal(16.5, bounds.Min.X, 6);
            Assert.Equal(49.1, bounds.Min.Y, 6);
            Assert.Equal(16.7, bounds.Max.X, 6);
            Assert.Equal(49.3, bounds.Max.Y, 6);
        }
    }
}
