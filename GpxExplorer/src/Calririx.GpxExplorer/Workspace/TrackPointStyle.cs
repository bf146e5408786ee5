/*
 * Observable display options for track points, built on PointStyle. Each setter stores the value
 * and raises PropertyChanged with the property name, even when the value is unchanged. By default
 * the number is shown while distance, elevation and time are hidden. The constructor sets Color to
 * DarkGreen and PinColor to Gold.
 */
using System.ComponentModel;
using Calririx.GpxExplorer.WPF;
using System.Windows.Media;

namespace Calririx.GpxExplorer.Workspace
{
	public class TrackPointStyle : PointStyle, INotifyPropertyChanged
	{
		private bool showNumber = true;
		public bool ShowNumber
		{
			get { return this.showNumber; }
			set
			{
				this.showNumber = value;
				this.OnPropertyChanged( "ShowNumber" );
			}
		}

		private bool showDistance;
		public bool ShowDistance
		{
			get { return this.showDistance; }
			set
			{
				this.showDistance = value;
				this.OnPropertyChanged( "ShowDistance" );
			}
		}

		private bool showElevation;
		public bool ShowElevation
		{
			get { return this.showElevation; }
			set
			{
				this.showElevation = value;
				this.OnPropertyChanged( "ShowElevation" );
			}
		}

		/// <summary>
		/// Backs ShowTime. The notification uses the property name "ShowTime", not the field name.
		/// </summary>
		private bool showDateTeim;
		public bool ShowTime
		{
			get { return this.showDateTeim; }
			set
			{
				this.showDateTeim = value;
				this.OnPropertyChanged( "ShowTime" );
			}
		}

		private Color pinColor;
		public Color PinColor
		{
			get { return this.pinColor; }
			set
			{
				this.pinColor = value;
				this.OnPropertyChanged( "PinColor" );
			}
		}

		/// <summary>
		/// The defaults go through the setters, so they raise PropertyChanged during construction.
		/// </summary>
		public TrackPointStyle()
		{
			this.Color = Colors.DarkGreen;
			this.PinColor = Colors.Gold;
		}
	}
}
