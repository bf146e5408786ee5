/*
 * Abstract waypoint with position, text fields, elevation, time, symbol and optional geocache
 * data, raising PropertyChanged; ConvertTo copies it into another concrete waypoint type.
 */
using System;
using System.ComponentModel;
using Calririx.Common;
namespace Calririx.GpxExplorer.Data
{
	public abstract class Waypoint : INotifyPropertyChanged
	{
		public abstract GpsCoordinates Position
		{
			get;
			set;
		}
		public abstract string Name
		{
			get;
			set;
		}
		public abstract string Comment
		{
			get;
			set;
		}
		public abstract Distance? Elevation
		{
			get;
			set;
		}
		public abstract Link Link
		{
			get;
			set;
		}
		public abstract string Description
		{
			get;
			set;
		}
		public abstract DateTime? Time
		{
			get;
			set;
		}
		public abstract GeocacheInfo Geocache
		{
			get;
			set;
		}
		public abstract WaypointSymbol? Symbol
		{
			get;
			set;
		}
		/// <summary>
		/// Needs a public parameterless constructor on T and copies the nine properties through T's
		/// setters. The Geocache reference is handed on as is, so both waypoints refer to the same
		/// GeocacheInfo object unless that setter copies it.
		/// </summary>
		public T ConvertTo<T>() where T : Waypoint
		{
			Waypoint waypoint = Activator.CreateInstance(typeof(T)) as Waypoint;
			waypoint.Position = this.Position;
			waypoint.Name = this.Name;
			waypoint.Comment = this.Comment;
			waypoint.Elevation = this.Elevation;
			waypoint.Link = this.Link;
			waypoint.Description = this.Description;
			waypoint.Geocache = this.Geocache;
			waypoint.Symbol = this.Symbol;
			waypoint.Time = this.Time;
			return waypoint as T;
		}
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
