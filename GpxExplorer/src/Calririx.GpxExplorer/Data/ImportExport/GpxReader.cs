/*
 * Reads a GPX document from a stream and turns its waypoints, routes and tracks into view-model
 * lists. Deserialize first tries the GPX 1.1 schema. If that throws, it writes the exception to
 * Trace, rewinds the stream and tries the 1.0 schema, unwrapping the result to a 1.1 object. Load
 * returns an error result when both attempts fail. Otherwise it wraps each deserialized item in
 * its GPX object and then its view model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Calririx.GpxExplorer.Data.GPX;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Data.ImportExport
{
	public class GpxReader : IDataReader
	{
		public DataReaderResult Load(Stream stream)
		{
			gpxType gpx;
			// A non-null exception means neither schema version could read the stream, so gpx
			// stays null and must not be used.
			Exception ex = this.Deserialize(stream, out gpx);
			if (ex != null) return new DataReaderResult(ex);
			IList<WaypointVM> waypoints = new List<WaypointVM>();
			IList<RouteVM> routes = new List<RouteVM>();
			IList<TrackVM> tracks = new List<TrackVM>();
			foreach (wptType xwpt in gpx.wpt)
			{
				waypoints.Add(new WaypointVM(new GpxWaypoint(xwpt)));
			}
			foreach (rteType xroute in gpx.rte)
			{
				routes.Add(new RouteVM(new GpxRoute(xroute)));
			}
			foreach (trkType xtrack in gpx.trk)
			{
				tracks.Add(new TrackVM(new GpxTrack(xtrack)));
			}
			return new DataReaderResult(waypoints, routes, tracks, string.Empty, null);
		}

		private Exception Deserialize(Stream stream, out gpxType data)
		{
			XmlSerializer serializer;
			try
			{
				serializer = new XmlSerializer(typeof(gpxType));
				data = serializer.Deserialize(stream) as gpxType;
				return null;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Soubor se nepodařilo načíst deserializací do GPX verze 1.1. Bude proveden pokus o načtení do verze 1.0.\nException:" + ex.ToString());
			}
			// The first attempt may have read part of the stream, so it is rewound before the
			// second attempt. A non-seekable stream makes Seek throw here, outside both catch
			// blocks.
			stream.Seek(0, SeekOrigin.Begin);
			try
			{
				serializer = new XmlSerializer(typeof(gpx1_0));
				// The 1.0 result is exposed as a 1.1 gpxType through WrappedData, so Load handles
				// both versions the same way.
				data = (serializer.Deserialize(stream) as gpx1_0).WrappedData;
				return null;
			}
			catch (Exception ex)
			{
				data = null;
				return ex;
			}
		}
	}
}
