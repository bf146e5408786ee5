/*
 * A route point that keeps position, elevation and time in private fields and raises a
 * property-changed notification on every set; Clone produces another RoutePointDefault through the
 * ConvertTo helper.
 */
using System;
using Calririx.Common;
using Calririx.GpxExplorer.Data;

namespace Calririx.GpxExplorer.Data
{
	public class RoutePointDefault : RoutePoint
	{
		GpsCoordinates position;
		Distance? elevation;
		DateTime? time;

		public override GpsCoordinates Position
		{
			get { return position; }
			set
			{
				position = value;
				OnPropertyChanged("Position");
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

		public override DateTime? Time
		{
			get { return time; }
			set
			{
				time = value;
				OnPropertyChanged("Time");
			}
		}

		public override object Clone()
		{
			return this.ConvertTo<RoutePointDefault>();
		}
	}
}
