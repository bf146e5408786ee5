/*
 * Keeps each waypoint attribute in a private field behind the overridden properties of Waypoint.
 * Each setter stores the value and then raises the inherited OnPropertyChanged with the property's
 * name, so anything observing the waypoint sees the change. No value is checked or compared, so
 * assigning the same value again still notifies, and null is accepted for every reference and
 * nullable field.
 */
using System;
using Calririx.Common;

namespace Calririx.GpxExplorer.Data
{
	public class WaypointDefault : Waypoint
	{
		/// <summary>
		/// Backing fields; the nullable ones (elevation, time, symbol) and the references stay null
		/// until a setter assigns them.
		/// </summary>
		GpsCoordinates position;
		string name;
		string comment;
		Distance? elevation;
		Link link;
		string description;
		DateTime? time;
		GeocacheInfo geocache;
		WaypointSymbol? symbol;

		public override GpsCoordinates Position
		{
			get { return position; }
			set
			{
				position = value;
				OnPropertyChanged("Position");
			}
		}

		public override string Name
		{
			get { return name; }
			set
			{
				name = value;
				OnPropertyChanged("Name");
			}
		}

		public override string Comment
		{
			get { return comment; }
			set
			{
				comment = value;
				OnPropertyChanged("Comment");
			}
		}

		public override Distance? Elevation
		{
			get { return elevation; }
			set
			{
				elevation = value;
				OnPropertyChanged("Elevation");
			}
		}

		public override Link Link
		{
			get { return link; }
			set
			{
				link = value;
				OnPropertyChanged("Link");
			}
		}

		public override string Description
		{
			get { return description; }
			set
			{
				description = value;
				OnPropertyChanged("Description");
			}
		}

		public override DateTime? Time
		{
			get { return time; }
			set
			{
				time = value;
				OnPropertyChanged("Time");
			}
		}

		public override GeocacheInfo Geocache
		{
			get { return geocache; }
			set
			{
				geocache = value;
				OnPropertyChanged("Geocache");
			}
		}

		public override WaypointSymbol? Symbol
		{
			get { return symbol; }
			set
			{
				symbol = value;
				OnPropertyChanged("Symbol");
			}
		}
	}
}
