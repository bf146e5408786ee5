/*
 * Abstract base for track points of a storage format. It exposes position, time and elevation,
 * raises PropertyChanged, and can be cloned or converted to another point type.
 */
using System;
using System.ComponentModel;
using Calririx.Common;

namespace Calririx.GpxExplorer.Data
{
    public abstract class TrackPoint : INotifyPropertyChanged, ICloneable
    {
        public abstract GpsCoordinates Position { get; set; }

        public abstract DateTime? Time { get; set; }

        public abstract Distance? Elevation { get; set; }

        public abstract object Clone();

        /// <summary>
        /// Creates T through its parameterless constructor; Activator throws if there is none. Only
        /// position, elevation and time are copied, so any other data of the source point is lost.
        /// </summary>
        public T ConvertTo<T>() where T : TrackPoint
        {
            var res = Activator.CreateInstance(typeof(T)) as TrackPoint;
            res.Position = Position;
            res.Elevation = Elevation;
            res.Time = Time;

            return res as T;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
