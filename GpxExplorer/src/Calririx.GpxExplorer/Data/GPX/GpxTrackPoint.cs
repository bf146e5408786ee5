/*
 * Wraps a GPX serialization waypoint object (wptType) as a TrackPoint and converts its raw fields
 * into the shared model types. Position converts between decimal lat/lon and GpsCoordinates
 * degrees. Time and Elevation map the optional values to nullable ones through the object's
 * Specified flags. Every setter writes to the wrapped object first and then raises a change
 * notification. Clone deep-copies the wrapped object so the copy and the original never share it.
 */
using System;
using Calririx.Common;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;

namespace Calririx.GpxExplorer.Data.GPX
{
    public class GpxTrackPoint : TrackPoint, IGpxObject
    {
        /// <summary>
        /// Holds every value of this point, and GetUnderlayingObject hands out this same instance.
        /// </summary>
        private wptType data;

        public GpxTrackPoint(wptType data)
        {
            this.data = data;
        }

        /// <summary>
        /// An empty wptType has lat and lon equal to 0, so a new point reads as position (0, 0)
        /// with no time and no elevation.
        /// </summary>
        public GpxTrackPoint()
            : this(new wptType())
        { }

        public object GetUnderlayingObject()
        {
            return this.data;
        }

        #region ObjectProperties


        public override GpsCoordinates Position
        {
            // The stored decimals become doubles for GpsCoordinates, and the setter converts them
            // back to decimal.
            get { return new GpsCoordinates((double)this.data.lat, (double)this.data.lon); }
            set
            {
                this.data.lat = (decimal)value.LatTotalDegree;
                this.data.lon = (decimal)value.LonTotalDegree;

                this.OnPropertyChanged("Position");
            }
        }

        public override DateTime? Time
        {
            get
            {
                // Time is stored in UTC and shown in local time. A point with timeSpecified false
                // reads as null whatever time holds.
                return this.data.timeSpecified ? (DateTime?)this.data.time.ToLocalTime() : null;
            }
            set
            {
                if (value != null)
                {
                    this.data.time = value.Value.ToUniversalTime();
                    this.data.timeSpecified = true;
                }
                else
                {
                    // Clearing the time also resets the stored value, so a cleared point keeps no
                    // stale timestamp behind the false flag.
                    this.data.time = default(DateTime).ToUniversalTime();
                    this.data.timeSpecified = false;
                }
                this.OnPropertyChanged("Time");
            }
        }

        public override Distance? Elevation
        {
            get
            {
                // The decimal goes through double to reach Distance. Setting 350.5 stores ele =
                // 350.5m with eleSpecified = true.
                return this.data.eleSpecified ? (Distance?)(double)this.data.ele : null;
            }
            set
            {
                if (value != null)
                {
                    this.data.ele = (decimal)(double)value;
                    this.data.eleSpecified = true;
                }
                else
                {
                    this.data.ele = 0;
                    this.data.eleSpecified = false;
                }
                this.OnPropertyChanged("Elevation");
            }
        }
        #endregion

        public override object Clone()
        {
            // The deep copy means that edits to the clone never change the original's wptType.
            return new GpxTrackPoint((wptType)DeepClone.Clone(this.GetUnderlayingObject()));
        }
    }
}
