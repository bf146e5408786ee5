/*
 * Adapts a deserialized GPX waypoint record to the RoutePoint model. Position, time and elevation
 * read from and write straight to the wrapped record, and every setter raises a change
 * notification for its property.
 */
using Calririx.Common;
using System;
using System.Xml.Serialization;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;

namespace Calririx.GpxExplorer.Data.GPX {
    public class GpxRoutePoint : RoutePoint, IGpxObject {
        #region fields
        private wptType data;
        #endregion
        #region constructor
        public GpxRoutePoint(wptType data) {
            this.data = data;
        }

        public GpxRoutePoint()
            : this(new wptType()) {
        }
        #endregion
        #region methods
        public object GetUnderlayingObject() {
            return data;
        }
        #endregion
        #region properties
        public override GpsCoordinates Position {
            // The record holds decimal degrees, which are converted to double on read and back to
            // decimal on write.
            get { return new GpsCoordinates((double)data.lat, (double)data.lon); }
            set { 
                data.lat = (decimal)value.LatTotalDegree;
                data.lon = (decimal)value.LonTotalDegree;
                OnPropertyChanged("Position");
            }
        }

        public override DateTime? Time {
            get { 
                // A false Specified flag means the record has no time, which is reported as null.
                if(!data.timeSpecified)
                    return null;

                // Times are stored in UTC and shown in local time, and the setter converts back to
                // UTC.
                return data.time.ToLocalTime();
            }
            set { 
                if(value != null) {
                    data.time = value.Value.ToUniversalTime();
                    data.timeSpecified = true;
                }else {
                    // Clearing sets the time to the default value and drops the flag, so the value
                    // is not treated as a recorded time.
                    data.time = new DateTime().ToUniversalTime();
                    data.timeSpecified = false;
                }
                OnPropertyChanged("Time");
            }
        }

        public override Distance? Elevation {
            get {
                if(!data.eleSpecified)
                    return null;

                return (Distance)(double)data.ele;
            }
            set {
                if(value != null) {
                    data.ele = (decimal)(double)value;
                    data.eleSpecified = true;
                }else {
                    // Clearing elevation stores zero with the flag false, so the getter returns
                    // null rather than 0.
                    data.ele = 0;
                    data.eleSpecified = false;
                }
                OnPropertyChanged("Elevation");
            }
        }
        #endregion


        #region RoutePoint Members


        public override object Clone() {
            // Deep-copies the wrapped record so the clone and the original do not share data.
            return new GpxRoutePoint(DeepClone.Clone(GetUnderlayingObject()) as wptType);
        }

        #endregion
    }
}
