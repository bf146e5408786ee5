/*
 * Holds per-point figures for a GPS track point in a view model that wraps a TrackPoint, so
 * bindings can read them and receive change notifications. The figures are not computed here:
 * other code assigns them through the setters. Each setter raises OnPropertyChanged for its own
 * name and for any derived property that reads it. Most figures come in two forms, a Joined value
 * and a plain value; for deltas and rates the plain value is gated by Flag or by a Has flag and
 * otherwise reads as unset. GetAttributeValue turns either form into a double for a chosen
 * attribute, and its includeGaps argument picks the form.
 */
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.Workspace;
using Calririx.MVVM;
using System;

namespace Calririx.GpxExplorer.ViewModel
{
	/// <summary>
	/// The position comes from the wrapped Source, while every other figure lives in the fields
	/// below and stays at its default until assigned.
	/// </summary>
	public class TrackPointVM : Calririx.MVVM.Wrapper<TrackPoint>, ITrackPoint, IPoint, ISearchResults, Calririx.GpxExplorer.Data.IGpsData, ISelectable
	{
        /// <summary>
        /// Ordinals set by callers and only stored and announced here; nothing in this class checks
        /// that the three agree with each other.
        /// </summary>
        int _Number;
		int _NumberInSegment;
		int _SegmentNumber;

        /// <summary>
        /// Most figures are kept as a plain field and a Joined field, each assigned independently
        /// by callers, so the two can hold different values.
        /// </summary>
        TrackPointAttributeValue<Distance> _distance;
		TrackPointAttributeValue<Distance> _distanceJoined;
		TrackPointAttributeValue<Distance> _DistanceDeltaJoined;
		
		TrackPointAttributeValue<DateTime> time;
		
		TrackPointAttributeValue<TimeSpan> duration;
		TrackPointAttributeValue<TimeSpan> durationJoined;
		/// <summary>
		/// Each Has flag decides whether the matching plain property exposes its Joined value; the
		/// flag's getter is private, so only this class can read it.
		/// </summary>
		bool hasDurationDelta;
		TrackPointAttributeValue<TimeSpan> durationDeltaJoined;
		
		TrackPointAttributeValue<Distance> _Rised;
		TrackPointAttributeValue<Distance> _fallen;
		TrackPointAttributeValue<Distance> _RisedJoined;
		TrackPointAttributeValue<Distance> _fallenJoined;
		TrackPointAttributeValue<Distance> elevationDeltaJoined;
		bool hasElevationDelta;
		TrackPointAttributeValue<Distance> elevation;

		bool hasAcceleration;
		TrackPointAttributeValue<Acceleration> accelerationJoined;
		bool hasSpeed;
		TrackPointAttributeValue<Speed> speedJoined;
		bool hasVerticalSpeed;
		TrackPointAttributeValue<Speed> verticalSpeedJoined;
		TrackPointAttributeValue<Slope> slopeJoined;
		bool hasSlope;
		TrackPointAttributeValue<Azimuth> azimuthJoined;
		/// <summary>
		/// Read by DistanceDelta and Azimuth, which is why the Flag setter also raises their change
		/// notifications.
		/// </summary>
		TrackPointFlag flag;
		ElevationExtreme elevationLocalExtreme;

		bool isSelected;

        /// <summary>
        /// The constructor does not assign this, so it is null until some caller sets it.
        /// </summary>
        public ObservableCollectionEx<SearchResult> SearchResults { get; set; }

		public TrackPointVM(TrackPoint source)
            : base(source) {}


		public int Number
		{
			get { return _Number; }
			set
			{
				_Number = value;
				OnPropertyChanged("Number");
			}
		}
		public int NumberInSegment
		{
			get { return _NumberInSegment; }
			set
			{
				_NumberInSegment = value;
				OnPropertyChanged("NumberInSegment");
			}
		}
		public int SegmentNumber
		{
			get { return _SegmentNumber; }
			set
			{
				_SegmentNumber = value;
				OnPropertyChanged("SegmentNumber");
			}
		}

		public TrackPointAttributeValue<Distance> Distance
		{
			get { return _distance; }
			set
			{
				_distance = value;
				OnPropertyChanged("Distance");
			}
		}

		public TrackPointAttributeValue<Distance> DistanceJoined
		{
			get { return _distanceJoined; }
			set
			{
				_distanceJoined = value;
				OnPropertyChanged("DistanceJoined");
			}
		}

		public TrackPointAttributeValue<Distance> DistanceDeltaJoined
		{
			get { return _DistanceDeltaJoined; }
			set
			{
				_DistanceDeltaJoined = value;
				OnPropertyChanged("DistanceDeltaJoined");
				OnPropertyChanged("DistanceDelta");
			}
		}

		/// <summary>
		/// Computed on each read rather than stored: a point flagged FirstInSegment gets an unset
		/// value, and every other point reuses DistanceDeltaJoined. It has no setter, so
		/// DistanceDeltaJoined and Flag raise its notification instead.
		/// </summary>
		public TrackPointAttributeValue<Distance> DistanceDelta
		{
			get
			{
				if (Flag != TrackPointFlag.FirstInSegment)
					return DistanceDeltaJoined;
				else
					return TrackPointAttributeValue<Distance>.CreateUnset();
			}
		}


		public TrackPointAttributeValue<DateTime> Time
		{
			get { return time; }
			set
			{
				time = value;
				OnPropertyChanged("Time");
			}
		}




		public TrackPointAttributeValue<TimeSpan> Duration
		{
			get { return duration; }
			set
			{
				duration = value;
				OnPropertyChanged("Duration");
			}
		}

		public TrackPointAttributeValue<TimeSpan> DurationJoined
		{
			get { return durationJoined; }
			set
			{
				durationJoined = value;
				OnPropertyChanged("DurationJoined");
			}
		}

		/// <summary>
		/// Setting it notifies only DurationDelta, because that getter is what reads the flag.
		/// </summary>
		public bool HasDurationDelta
		{
			private get { return hasDurationDelta; }
			set
			{
				hasDurationDelta = value;
				OnPropertyChanged("DurationDelta");
			}
		}

		/// <summary>
		/// An unavailable joined value passes through even when the flag is false, so this view
		/// reports unavailable rather than unset. Otherwise a false flag yields unset. Example:
		/// with the flag false and the joined value holding a number, the result is unset; with the
		/// flag true it is that number.
		/// </summary>
		public TrackPointAttributeValue<TimeSpan> DurationDelta
		{
			get
			{
				if (hasDurationDelta || DurationDeltaJoined.IsUnavailable)
					return durationDeltaJoined;
				return TrackPointAttributeValue<TimeSpan>.CreateUnset();
			}
		}

		/// <summary>
		/// Raises both names because DurationDelta reads this backing field.
		/// </summary>
		public TrackPointAttributeValue<TimeSpan> DurationDeltaJoined
		{
			get { return durationDeltaJoined; }
			set
			{
				durationDeltaJoined = value;
				OnPropertyChanged("DurationDelta");
				OnPropertyChanged("DurationDeltaJoined");
			}
		}




		public TrackPointAttributeValue<Distance> Rised
		{
			get { return _Rised; }
			set
			{
				_Rised = value;
				OnPropertyChanged("Rised");
			}
		}

		public TrackPointAttributeValue<Distance> Fallen
		{
			get { return _fallen; }
			set
			{
				_fallen = value;
				OnPropertyChanged("Fallen");
			}
		}

		public TrackPointAttributeValue<Distance> RisedJoined
		{
			get { return _RisedJoined; }
			set
			{
				_RisedJoined = value;
				OnPropertyChanged("RisedJoined");
			}
		}

		public TrackPointAttributeValue<Distance> FallenJoined
		{
			get { return _fallenJoined; }
			set
			{
				_fallenJoined = value;
				OnPropertyChanged("FallenJoined");
			}
		}

		public TrackPointAttributeValue<Distance> ElevationDeltaJoined
		{
			get { return elevationDeltaJoined; }
			set
			{
				elevationDeltaJoined = value;
				OnPropertyChanged("ElevationDelta");
				OnPropertyChanged("ElevationDeltaJoined");
			}
		}

		/// <summary>
		/// Unlike DurationDelta, ElevationDelta does not let an unavailable joined value through;
		/// with the flag false it is always unset.
		/// </summary>
		public bool HasElevationDelta
		{
			private get { return hasElevationDelta; }
			set
			{
				hasElevationDelta = value;
				OnPropertyChanged("ElevationDelta");
			}
		}

		public TrackPointAttributeValue<Distance> ElevationDelta
		{
			get
			{
				if (hasElevationDelta)
					return elevationDeltaJoined;
				return TrackPointAttributeValue<Distance>.CreateUnset();
			}
		}

		public TrackPointAttributeValue<Distance> Elevation
		{
			get { return elevation; }
			set
			{
				elevation = value;
				OnPropertyChanged("Elevation");
			}
		}

		public bool HasAcceleration
		{
			private get { return hasAcceleration; }
			set
			{
				hasAcceleration = value;
				OnPropertyChanged("Acceleration");
			}
		}

		/// <summary>
		/// Same rule as DurationDelta: the joined value is returned when it is unavailable or when
		/// HasAcceleration is set, and unset otherwise. Speed, VerticalSpeed and Slope below follow
		/// this rule with their own flags.
		/// </summary>
		public TrackPointAttributeValue<Acceleration> Acceleration
		{
			get
			{
				if (AccelerationJoined.IsUnavailable || hasAcceleration)
					return AccelerationJoined;
				else
					return TrackPointAttributeValue<Acceleration>.CreateUnset();
			}
		}

		public TrackPointAttributeValue<Acceleration> AccelerationJoined
		{
			get { return accelerationJoined; }
			set
			{
				accelerationJoined = value;
				OnPropertyChanged("AccelerationJoined");
				OnPropertyChanged("Acceleration");
			}
		}

		public bool HasSpeed
		{
			private get { return hasSpeed; }
			set
			{
				hasSpeed = value;
				OnPropertyChanged("Speed");
			}
		}

		public TrackPointAttributeValue<Speed> Speed
		{
			get
			{
				if (SpeedJoined.IsUnavailable || hasSpeed)
					return SpeedJoined;
				else
					return TrackPointAttributeValue<Speed>.CreateUnset();
			}
		}

		public TrackPointAttributeValue<Speed> SpeedJoined
		{
			get { return speedJoined; }
			set
			{
				speedJoined = value;
				OnPropertyChanged("SpeedJoined");
				OnPropertyChanged("Speed");
			}
		}

		public bool HasVerticalSpeed
		{
			private get { return hasVerticalSpeed; }
			set
			{
				hasVerticalSpeed = value;
				OnPropertyChanged("VerticalSpeed");
			}
		}

		public TrackPointAttributeValue<Speed> VerticalSpeed
		{
			get
			{
				if (VerticalSpeedJoined.IsUnavailable || hasVerticalSpeed)
					return VerticalSpeedJoined;
				else
					return TrackPointAttributeValue<Speed>.CreateUnset();
			}
		}

		public TrackPointAttributeValue<Speed> VerticalSpeedJoined
		{
			get { return verticalSpeedJoined; }
			set
			{
				verticalSpeedJoined = value;
				OnPropertyChanged("VerticalSpeedJoined");
				OnPropertyChanged("VerticalSpeed");
			}
		}

		public TrackPointAttributeValue<Slope> SlopeJoined
		{
			get { return slopeJoined; }
			set
			{
				slopeJoined = value;
				OnPropertyChanged("SlopeJoined");
				OnPropertyChanged("Slope");
			}
		}

		public bool HasSlope
		{
			private get { return hasSlope; }
			set
			{
				hasSlope = value;
				OnPropertyChanged("Slope");
			}
		}

		public TrackPointAttributeValue<Slope> Slope
		{
			get
			{
				if (SlopeJoined.IsUnavailable || hasSlope)
					return SlopeJoined;
				else
					return TrackPointAttributeValue<Slope>.CreateUnset();
			}
		}

		/// <summary>
		/// Reads the flag field directly, so a first-in-segment point shows no azimuth while
		/// AzimuthJoined keeps whatever was assigned.
		/// </summary>
		public TrackPointAttributeValue<Azimuth> Azimuth
		{
			get
			{
				if (flag == TrackPointFlag.FirstInSegment)
					return TrackPointAttributeValue<Azimuth>.CreateUnset();
				return AzimuthJoined;
			}
		}

		public TrackPointAttributeValue<Azimuth> AzimuthJoined
		{
			get { return azimuthJoined; }
			set
			{
				azimuthJoined = value;
				OnPropertyChanged("AzimuthJoined");
				OnPropertyChanged("Azimuth");
			}
		}

		/// <summary>
		/// Also raises DistanceDelta and Azimuth, since both getters branch on the flag and their
		/// values change with it.
		/// </summary>
		public TrackPointFlag Flag
		{
			get { return flag; }
			set
			{
				flag = value;
				OnPropertyChanged("Flag");
				OnPropertyChanged("DistanceDelta");
				OnPropertyChanged("Azimuth");
			}
		}

		public ElevationExtreme ElevationLocalExtreme
		{
			get { return elevationLocalExtreme; }
			set
			{
				elevationLocalExtreme = value;
				OnPropertyChanged("ElevationLocalExtreme");
			}
		}


		/// <summary>
		/// GetBounds feeds this one position to the builder, so a point's bounds are just its own
		/// coordinates.
		/// </summary>
		public GpsCoordinates GetPos()
		{
			return Source.Position;
		}

		public void GetBounds(BoundsBuilder builder)
		{
			builder.AddPoint(GetPos());
		}

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// Returns one figure as a double. When includeGaps is true it reads the stored Joined
		/// values directly; when false it reads the gated plain properties, so unset values appear
		/// wherever the flags exclude a figure.
		/// </summary>
		public TrackPointAttributeValue<double> GetAttributeValue(TrackPointAttributeInfo attribute, bool includeGaps)
		{
			if (includeGaps)
			{
				switch (attribute.Attribute)
				{
				case TrackPointAttribute.Distance:
					return DistanceJoined.ToDouble();
				case TrackPointAttribute.DistanceDelta:
					return DistanceDeltaJoined.ToDouble();
				case TrackPointAttribute.Duration:
					return DurationJoined.ToDouble();
				case TrackPointAttribute.DurationDelta:
					return DurationDeltaJoined.ToDouble();
				case TrackPointAttribute.DateTime:
					// The time comes from the wrapped source rather than the time field, and a
					// missing time gives unavailable rather than unset.
					if (Source.Time == null)
						return TrackPointAttributeValue<double>.CreateUnavailable();
					// Ticks divided by TicksPerSecond is integer division on long values, so the
					// result is whole seconds, truncated before conversion: 15,000,000 ticks
					// becomes 1, not 1.5.
					return new TrackPointAttributeValue<double>(Source.Time.Value.Ticks / TimeSpan.TicksPerSecond);
				// Elevation has no Joined form, so both branches return the same value.
				case TrackPointAttribute.Elevation:
					return Elevation.ToDouble();
				case TrackPointAttribute.Rised:
					return RisedJoined.ToDouble();
				case TrackPointAttribute.Fallen:
					return FallenJoined.ToDouble();
				case TrackPointAttribute.Speed:
					return SpeedJoined.ToDouble();
				case TrackPointAttribute.VerticalSpeed:
					return VerticalSpeedJoined.ToDouble();
				case TrackPointAttribute.Acceleration:
					return AccelerationJoined.ToDouble();
				case TrackPointAttribute.Slope:
					return SlopeJoined.ToDouble();
				case TrackPointAttribute.Azimuth:
					return AzimuthJoined.ToDouble();
				// An attribute not handled here throws, so a new TrackPointAttribute member needs
				// a case in both switches.
				default:
					throw new Exception("Unknown TrackPointAttribute");
				}
			}
			else
			{
				// Distance, Duration, Rised and Fallen read their own stored plain fields, while
				// the delta and rate cases go through the getters that apply Flag or the Has
				// flags.
				switch (attribute.Attribute)
				{
				case TrackPointAttribute.Distance:
					return Distance.ToDouble();
				case TrackPointAttribute.DistanceDelta:
					return DistanceDelta.ToDouble();
				case TrackPointAttribute.Duration:
					return Duration.ToDouble();
				case TrackPointAttribute.DurationDelta:
					return DurationDelta.ToDouble();
				case TrackPointAttribute.DateTime:
					if (Source.Time == null)
						return TrackPointAttributeValue<double>.CreateUnavailable();
					return new TrackPointAttributeValue<double>(Source.Time.Value.Ticks / TimeSpan.TicksPerSecond);
				case TrackPointAttribute.Elevation:
					return Elevation.ToDouble();
				case TrackPointAttribute.Rised:
					return Rised.ToDouble();
				case TrackPointAttribute.Fallen:
					return Fallen.ToDouble();
				case TrackPointAttribute.Speed:
					return Speed.ToDouble();
				case TrackPointAttribute.VerticalSpeed:
					return VerticalSpeed.ToDouble();
				case TrackPointAttribute.Acceleration:
					return Acceleration.ToDouble();
				case TrackPointAttribute.Slope:
					return Slope.ToDouble();
				case TrackPointAttribute.Azimuth:
					return Azimuth.ToDouble();
				default:
					throw new Exception("Unknown TrackPointAttribute");
				}
			}
		}
	}
}
