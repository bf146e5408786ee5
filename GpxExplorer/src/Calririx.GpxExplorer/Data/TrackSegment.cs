/*
 * Base class for track segments, holding an observable list of TrackPoint. PropertyChanged is
 * raised only when the Points list itself is replaced. ConvertTo moves a segment to another
 * subclass by creating an empty T and filling it with a clone of each point. Each subclass defines
 * its own Clone.
 */
using System;
using System.ComponentModel;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Data
{
    public abstract class TrackSegment : INotifyPropertyChanged, ICloneable
    {

        private ObservableCollectionEx<TrackPoint> points;
        public ObservableCollectionEx<TrackPoint> Points
        {
            get { return points; }
            protected set { points = value; OnPropertyChanged("Points"); }
        }

        public T ConvertTo<T>()
            where T : TrackSegment
        {
            // Activator needs T to have a public parameterless constructor; without one it throws
            // and no conversion happens.
            TrackSegment instance = Activator.CreateInstance(typeof(T)) as TrackSegment;
            CloneItems(instance);
            return instance as T;
        }

        private void CloneItems(TrackSegment instance)
        {
            // Replaces whatever list T's constructor set, raising PropertyChanged on the new
            // instance.
            instance.Points = new ObservableCollectionEx<TrackPoint>();
            foreach (TrackPoint point in this.Points)
            {
                instance.Points.Add((TrackPoint)point.Clone());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers there is nothing to notify, so no event args are created.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public abstract object Clone();
    }
}
