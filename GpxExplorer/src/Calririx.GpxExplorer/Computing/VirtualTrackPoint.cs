using System;
using System.Collections.Generic;
using System.Linq;
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;
using System.ComponentModel;

namespace Calririx.GpxExplorer.Computing
{
    /// <summary>
    /// A computed point that is not backed by any GPX element. Each settable value raises
    /// PropertyChanged, so bound views update when a calculator writes it.
    /// </summary>
    public class VirtualTrackPoint : ITrackPoint, INotifyPropertyChanged
    {

        #region Properties

        private TrackPointAttributeValue<DateTime> time;
        public TrackPointAttributeValue<DateTime> Time
        {
            get { return time; }
            set { time = value; OnPropertyChanged("Time"); }
        }

        private TrackPointAttributeValue<Distance> elevation;
        public TrackPointAttributeValue<Distance> Elevation
        {
            get { return elevation; }
            set { elevation = value; OnPropertyChanged("Elevation"); }
        }

        private TrackPointAttributeValue<Distance> distance;
        public TrackPointAttributeValue<Distance> Distance
        {
            get { return distance; }
            set { distance = value; OnPropertyChanged("Distance"); }
        }

        private TrackPointAttributeValue<Distance> distanceJoined;
        public TrackPointAttributeValue<Distance> DistanceJoined
        {
            get { return distanceJoined; }
            set { distanceJoined = value; OnPropertyChanged("DistanceJoined"); }
        }

        private TrackPointAttributeValue<Distance> distanceDeltaJoined;
        public TrackPointAttributeValue<Distance> DistanceDeltaJoined
        {
            get { return distanceDeltaJoined; }
            set { distanceDeltaJoined = value; OnPropertyChanged("DistanceDeltaJoined"); }
        }

        private TrackPointAttributeValue<Speed> verticalSpeedJoined;
        public TrackPointAttributeValue<Speed> VerticalSpeedJoined
        {
            get { return verticalSpeedJoined; }
            set { verticalSpeedJoined = value; OnPropertyChanged("VerticalSpeedJoined"); }
        }

        private TrackPointAttributeValue<Speed> verticalSpeed;
        public TrackPointAttributeValue<Speed> VerticalSpeed
        {
            get { return verticalSpeed; }
            set { verticalSpeed = value; OnPropertyChanged("VerticalSpeed"); }
        }

        private TrackPointAttributeValue<Speed> speedJoined;
        public TrackPointAttributeValue<Speed> SpeedJoined
        {
            get { return speedJoined; }
            set { speedJoined = value; OnPropertyChanged("SpeedJoined"); }
        }

        private TrackPointAttributeValue<Slope> slopeJoined;
        public TrackPointAttributeValue<Slope> SlopeJoined
        {
            get { return slopeJoined; }
            set { slopeJoined = value; OnPropertyChanged("SlopeJoined"); }
        }

        private TrackPointAttributeValue<TimeSpan> durationDeltaJoined;
        public TrackPointAttributeValue<TimeSpan> DurationDeltaJoined
        {
            get { return durationDeltaJoined; }
            set { durationDeltaJoined = value; OnPropertyChanged("DurationDeltaJoined"); }
        }

        private TrackPointAttributeValue<TimeSpan> duration;
        public TrackPointAttributeValue<TimeSpan> Duration
        {
            get { return duration; }
            set { duration = value; OnPropertyChanged("Duration"); }
        }

        private TrackPointAttributeValue<TimeSpan> durationJoined;
        public TrackPointAttributeValue<TimeSpan> DurationJoined
        {
            get { return durationJoined; }
            set { durationJoined = value; OnPropertyChanged("DurationJoined"); }
        }

        private TrackPointAttributeValue<Acceleration> accelerationJoined;
        public TrackPointAttributeValue<Acceleration> AccelerationJoined
        {
            get { return accelerationJoined; }
            set { accelerationJoined = value; OnPropertyChanged("AccelerationJoined"); }
        }

        private TrackPointAttributeValue<Distance> risedJoined;
        public TrackPointAttributeValue<Distance> RisedJoined
        {
            get { return risedJoined; }
            set { risedJoined = value; OnPropertyChanged("RisedJoined"); }
        }

        private TrackPointAttributeValue<Distance> rised;
        public TrackPointAttributeValue<Distance> Rised
        {
            get { return rised; }
            set { rised = value; OnPropertyChanged("Rised"); }
        }

        private TrackPointAttributeValue<Distance> fallenJoined;
        public TrackPointAttributeValue<Distance> FallenJoined
        {
            get { return fallenJoined; }
            set { fallenJoined = value; OnPropertyChanged("FallenJoined"); }
        }

        private TrackPointAttributeValue<Distance> fallen;
        public TrackPointAttributeValue<Distance> Fallen
        {
            get { return fallen; }
            set { fallen = value; OnPropertyChanged("Fallen"); }
        }
        private bool isInGap;
        public bool IsInGap
        {
            get { return isInGap; }
            set { isInGap = value; OnPropertyChanged("IsInGap"); }
        }

        /// <summary>
        /// These setters keep nothing, so a virtual point keeps no Has* flags, and calculators that
        /// set them have no effect here.
        /// </summary>
        public bool HasDurationDelta 
        { 
            set {} 
        }
        public bool HasSlope
        { 
            set { }
        }
        public bool HasSpeed 
        { 
            set { } 
        }
        public bool HasAcceleration 
        { 
            set { } 
        }
        public bool HasVerticalSpeed 
        { 
            set { } 
        }


        #endregion

        /// <summary>
        /// Returns a point holding the mean of each value over the x range chosen by
        /// xValueSelector, each pair of neighbours weighted by its x step (trapezoid rule). points
        /// must not be empty, and every averaged value on every point must be set, because .Value
        /// is read directly. Speed, slope and acceleration stay unset on the result.
        /// </summary>
        public static VirtualTrackPoint GetAvgPoint(IList<ITrackPoint> points, Func<ITrackPoint, double> xValueSelector)
        {
            // Only the first and last x are used for the span, so the weights add up to it only
            // when x never decreases along the list.
            double sumDis = xValueSelector(points.Last()) - xValueSelector(points.First());
            // the points span no x range, so there is nothing to average over
            if (sumDis == 0) return null;
            double avgDis = 0;
            double avgDisJoined = 0;
            double avgDur = 0;
            double avgDurJoined = 0;
            double avgEle = 0;
            double avgRised = 0;
            double avgFallen = 0;
            double avgRisedJoined = 0;
            double avgFallenJoined = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                ITrackPoint p1 = points[i];
                ITrackPoint p2 = points[i + 1];
                // Example: p1 at x 0 with elevation 100, p2 at x 10 with elevation 120 adds (100 +
                // 120) * 10 / 2 = 1100 to avgEle; with sumDis 10 the mean elevation is 110.
                double dis = xValueSelector(p2) - xValueSelector(p1);
                avgDis += (double)(p1.Distance.Value + p2.Distance.Value) * dis / 2;
                avgDisJoined += (double)(p1.DistanceJoined.Value + p2.DistanceJoined.Value) * dis / 2;
                avgDur += (p1.Duration.Value.TotalSeconds + p2.Duration.Value.TotalSeconds) * dis / 2;
                avgDurJoined += (p1.DurationJoined.Value.TotalSeconds + p2.DurationJoined.Value.TotalSeconds) * dis / 2;
                avgEle += (double)(p1.Elevation.Value + p2.Elevation.Value) * dis / 2;
                avgRised += (double)(p1.Rised.Value + p2.Rised.Value) * dis / 2;
                avgFallen += (double)(p1.Fallen.Value + p2.Fallen.Value) * dis / 2;
                avgRisedJoined += (double)(p1.RisedJoined.Value + p2.RisedJoined.Value) * dis / 2;
                avgFallenJoined += (double)(p1.FallenJoined.Value + p2.FallenJoined.Value) * dis / 2;
            }
            // Dividing each integral by the span turns it into a mean; the input points are not
            // changed.
            return new VirtualTrackPoint()
            {
                Distance = (Distance)(avgDis / sumDis),
                DistanceJoined = (Distance)(avgDisJoined / sumDis),
                Duration = TimeSpan.FromSeconds(avgDur / sumDis),
                DurationJoined = TimeSpan.FromSeconds(avgDurJoined / sumDis),
                Elevation = (Distance)(avgEle / sumDis),
                Rised = (Distance)(avgRised / sumDis),
                Fallen = (Distance)(avgFallen / sumDis),
                RisedJoined = (Distance)(avgRisedJoined / sumDis),
                FallenJoined = (Distance)(avgFallenJoined / sumDis)
            };
        }



        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Starting point: distance and duration start at zero, but elevation and the rise and fall
        /// totals are Unavailable because no height is known yet.
        /// </summary>
        public static VirtualTrackPoint CreateFirst()
        {
            return new VirtualTrackPoint()
            {
                Distance = (Distance)0,
                DistanceJoined = (Distance)0,
                Duration = TimeSpan.Zero,
                DurationJoined = TimeSpan.Zero,
                Elevation = TrackPointAttributeValue<Distance>.CreateUnavailable(),
                Rised = TrackPointAttributeValue<Distance>.CreateUnavailable(),
                Fallen = TrackPointAttributeValue<Distance>.CreateUnavailable(),
                RisedJoined = TrackPointAttributeValue<Distance>.CreateUnavailable(),
                FallenJoined = TrackPointAttributeValue<Distance>.CreateUnavailable()
            };
        }
    }
}
