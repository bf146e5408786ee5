/*
 * Serializes waypoints, routes and tracks into GPX XML written to a stream. Write first sets the
 * shared static SerializationOptions from the geocaching flag. It then builds the bounds over
 * every item and converts each view model to its underlying serialization object. Next it fills
 * the metadata with the current UTC time and those bounds. Finally it serializes either the 1.1
 * gpxType or a 1.0 wrapper, depending on SerializationOptions.GpxVersion. Each input sequence is
 * enumerated twice, once for the bounds and once for conversion, so it must be re-enumerable.
 */
using Calririx.CoordinateSystem2D;
using Calririx.GpxExplorer.Data.GPX;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using Calririx.GpxExplorer.ViewModel;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Calririx.GpxExplorer.Data.ImportExport
{
	public class GpxWriter : IDataWriter
	{
		/// <summary>
		/// Chooses which export preset Write applies to the shared SerializationOptions on every
		/// call.
		/// </summary>
		private bool geocaching;

		public GpxWriter( bool geocaching )
		{
			this.geocaching = geocaching;
		}

		public void Write( System.Collections.Generic.IEnumerable<ViewModel.WaypointVM> waypoints, System.Collections.Generic.IEnumerable<ViewModel.RouteVM> routes, System.Collections.Generic.IEnumerable<ViewModel.TrackVM> tracks, System.IO.Stream target )
		{
			// The options are static and are set anew on each Write. This must happen before the
			// version check below, which reads SerializationOptions.GpxVersion.
			if( this.geocaching )
			{
				SerializationOptions.SetGeocachingExport();
			}
			else
			{
				SerializationOptions.SetDefaultExport();
			}
			Bounds bounds = this.GetBounds( waypoints, routes, tracks );
			var root = new gpxType();

			root.wpt = this.GetWaypoints( waypoints );
			root.rte = this.GetRoutes( routes );
			root.trk = this.GetTracks( tracks );
			// Bounds Y maps to latitude and X to longitude. timeSpecified must be true or
			// XmlSerializer omits the time element.
			root.metadata = new metadataType()
			{
				time = DateTime.UtcNow,
				timeSpecified = true,
				bounds = new boundsType()
				{
					minlat = (decimal)bounds.Min.Y,
					minlon = (decimal)bounds.Min.X,
					maxlat = (decimal)bounds.Max.Y,
					maxlon = (decimal)bounds.Max.X
				}
			};
			// Declares fixed prefixes for the extension namespaces so their elements are written
			// with these prefixes instead of generated ones.
			var serializerNamespaces = new XmlSerializerNamespaces();
			serializerNamespaces.Add( "groundspeak11", "http://www.groundspeak.com/cache/1/1" );
			serializerNamespaces.Add( "groundspeak", "http://www.groundspeak.com/cache/1/0" );
			serializerNamespaces.Add( "gpxx1", "http://www.garmin.com/xmlschemas/GpxExtensions/v1" );
			serializerNamespaces.Add( "gpxx2", "http://www.garmin.com/xmlschemas/GpxExtensions/v2" );
			serializerNamespaces.Add( "gpxx", "http://www.garmin.com/xmlschemas/GpxExtensions/v3" );
			XmlSerializer serializer;
			if( SerializationOptions.GpxVersion == GpxVersion.v1_1 )
			{
				serializer = new XmlSerializer( typeof( gpxType ) );
				serializer.Serialize( target, root, serializerNamespaces );
			}
			else
			{
				// The 1.0 root is built from the fully assembled 1.1 root, so both outputs carry
				// the same waypoints, routes, tracks and metadata.
				var root10 = new gpx1_0( root );
				serializer = new XmlSerializer( typeof( gpx1_0 ) );
				serializer.Serialize( target, root10, serializerNamespaces );
			}
		}

		/// <summary>
		/// Reuses the GPX object a view model already wraps. Otherwise it converts the view model's
		/// Source to a GpxTrack. The cast throws InvalidCastException if the underlying object is
		/// not a trkType.
		/// </summary>
		private List<trkType> GetTracks( IEnumerable<TrackVM> tracks )
		{
			var list = new List<trkType>();
			IGpxObject igpx;
			foreach( TrackVM track in tracks )
			{
				igpx = track.GetWrappedObject() as IGpxObject;
				if( igpx == null )
				{
					igpx = track.Source.ConvertTo<GPX.GpxTrack>();
				}
				list.Add( ( trkType )igpx.GetUnderlayingObject() );
			}
			return list;
		}

		/// <summary>
		/// Same pattern as GetTracks, converting a non-GPX source to a GpxRoute and casting its
		/// underlying object to rteType.
		/// </summary>
		private List<rteType> GetRoutes( IEnumerable<RouteVM> routes )
		{
			var list = new List<rteType>();
			IGpxObject igpx;
			foreach( RouteVM route in routes )
			{
				igpx = route.GetWrappedObject() as IGpxObject;
				if( igpx == null )
				{
					igpx = route.Source.ConvertTo<GPX.GpxRoute>();
				}
				list.Add( ( rteType )igpx.GetUnderlayingObject() );
			}
			return list;
		}

		/// <summary>
		/// Same pattern as GetTracks, converting a non-GPX source to a GpxWaypoint and casting its
		/// underlying object to wptType.
		/// </summary>
		private List<wptType> GetWaypoints( IEnumerable<WaypointVM> waypoints )
		{
			var list = new List<wptType>();
			IGpxObject igpx;
			foreach( WaypointVM waypoint in waypoints )
			{
				igpx = waypoint.GetWrappedObject() as IGpxObject;
				if( igpx == null )
				{
					igpx = waypoint.Source.ConvertTo<GPX.GpxWaypoint>();
				}
				list.Add( ( wptType )igpx.GetUnderlayingObject() );
			}
			return list;
		}

		/// <summary>
		/// A single BoundsBuilder is passed to every item so each one extends the same box. The
		/// result covers waypoints, routes and tracks together.
		/// </summary>
		private Bounds GetBounds( IEnumerable<WaypointVM> waypoints, IEnumerable<RouteVM> routes, IEnumerable<TrackVM> tracks )
		{
			BoundsBuilder b = new BoundsBuilder();
			foreach( WaypointVM waypoint in waypoints )
			{
				waypoint.GetBounds( b );
			}
			foreach( RouteVM route in routes )
			{
				route.GetBounds( b );
			}
			foreach( TrackVM track in tracks )
			{
				track.GetBounds( b );
			}
			return b.GetBounds();
		}
	}
}
