/*
 * Carries what a reader produced: lists of waypoints, routes and tracks, a message and an opaque
 * tag. On failure the lists are empty and Exception holds the error.
 */
using System;
using System.Collections.Generic;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Data.ImportExport
{
	/// <summary>
	/// Result of IDataReader.Load: the objects read, or the exception that stopped the reading.
	/// </summary>
	public class DataReaderResult
	{
		/// <summary>
		/// The exception must not be null, because its Message is read in the chained call before
		/// this body runs.
		/// </summary>
		public DataReaderResult(Exception exception)
			: this(new List<WaypointVM>(), new List<RouteVM>(), new List<TrackVM>(), exception.Message, null)
		{
			Exception = exception;
		}

		public DataReaderResult(IList<WaypointVM> waypoints, IList<RouteVM> routes, IList<TrackVM> tracks, string message, object tag)
		{
			Waypoints = waypoints;
			Routes = routes;
			Tracks = tracks;
			Message = message;
			Tag = tag;
		}

		public IList<WaypointVM> Waypoints { get; private set; }

		public IList<RouteVM> Routes { get; private set; }

		public IList<TrackVM> Tracks { get; private set; }

		public string Message { get; private set; }

		/// <summary>
		/// Passed through untouched; the failure constructor leaves it null.
		/// </summary>
		public object Tag { get; private set; }

		/// <summary>
		/// Set only by the failure constructor, so a non-null value marks a failed read.
		/// </summary>
		public Exception Exception { get; private set; }
	}
}
