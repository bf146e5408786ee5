using System;
using System.ComponentModel;
using System.Threading;
using Calririx.Common;
namespace Calririx.GpxExplorer.Data
{
	public abstract class Waypoint : INotifyPropertyChanged
	{
		private PropertyChangedEventHandler propertyChanged;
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
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler expected;
				do
				{
					expected = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(expected, value);
					current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler expected;
				do
				{
					expected = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(expected, value);
					current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, updated, expected);
				}
				while (current != expected);
			}
		}
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChanged != null)
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
