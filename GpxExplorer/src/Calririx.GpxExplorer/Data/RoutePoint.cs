/*
 * Abstract route point exposing position, elevation and time, with property change notification
 * and conversion between concrete point types.
 */
using System.ComponentModel;
using Calririx.Common;
using System;

namespace Calririx.GpxExplorer.Data {
    public abstract class RoutePoint : INotifyPropertyChanged, ICloneable {
        #region properties
        public abstract GpsCoordinates Position { get;set; }

        public abstract Distance? Elevation {get;set;}

        public abstract DateTime? Time { get; set; }
        #endregion
        #region methods
        public abstract object Clone();

        /// <summary>
        /// T needs a public parameterless constructor for Activator.CreateInstance. Only position,
        /// elevation and time are copied, so other data of the source does not carry over.
        /// </summary>
        public T ConvertTo<T>() where T: RoutePoint {
            var res = Activator.CreateInstance(typeof(T)) as RoutePoint;
            res.Position = Position;
            res.Elevation = Elevation;
            res.Time = Time;

            return res as T;
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) {
            // Checked because the event is null when nothing has subscribed.
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
