/*
 * A fixed set of track point attribute descriptors, each pairing a TrackPointAttribute with a
 * TrackPointAttributeType and an OnlyGrowing flag. The constructor is private, so the thirteen
 * static fields are the only instances. GetSelector turns a descriptor into a function that reads
 * a double from an ITrackPoint; it supports only Distance, Duration and DateTime and throws for
 * the other ten. For Distance and Duration, the joined flag picks the Joined property instead of
 * the plain one.
 */
using System;
using Calririx.GpxExplorer.Properties;
using Calririx.GpxExplorer.Localization;
using Calririx.GpxExplorer.WPF;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.ViewModel
{
    public class TrackPointAttributeInfo
    {
        /// <summary>
        /// OnlyGrowing is true for Distance, Duration, DateTime and Rised, and false for the other
        /// nine instances.
        /// </summary>
        public static readonly TrackPointAttributeInfo Distance =
            new TrackPointAttributeInfo(TrackPointAttribute.Distance, TrackPointAttributeType.Type1, true);

        public static readonly TrackPointAttributeInfo DistanceDelta =
            new TrackPointAttributeInfo(TrackPointAttribute.DistanceDelta, TrackPointAttributeType.Type1, false);

        public static readonly TrackPointAttributeInfo Duration =
            new TrackPointAttributeInfo(TrackPointAttribute.Duration, TrackPointAttributeType.Type1, true);

        public static readonly TrackPointAttributeInfo DurationDelta =
            new TrackPointAttributeInfo(TrackPointAttribute.DurationDelta, TrackPointAttributeType.Type1, false);

        public static readonly TrackPointAttributeInfo DateTime =
            new TrackPointAttributeInfo(TrackPointAttribute.DateTime, TrackPointAttributeType.Type1, true);
        
        public static readonly TrackPointAttributeInfo Elevation =
            new TrackPointAttributeInfo(TrackPointAttribute.Elevation, TrackPointAttributeType.Type1, false);

        public static readonly TrackPointAttributeInfo Rised = 
            new TrackPointAttributeInfo(TrackPointAttribute.Rised, TrackPointAttributeType.Type1, true);

        public static readonly TrackPointAttributeInfo Fallen = 
            new TrackPointAttributeInfo(TrackPointAttribute.Fallen, TrackPointAttributeType.Type1, false);

        public static readonly TrackPointAttributeInfo Speed = 
            new TrackPointAttributeInfo(TrackPointAttribute.Speed, TrackPointAttributeType.Type2, false);

        public static readonly TrackPointAttributeInfo VerticalSpeed = 
            new TrackPointAttributeInfo(TrackPointAttribute.VerticalSpeed, TrackPointAttributeType.Type2, false);

        public static readonly TrackPointAttributeInfo Acceleration = 
            new TrackPointAttributeInfo(TrackPointAttribute.Acceleration, TrackPointAttributeType.Type3, false);

        public static readonly TrackPointAttributeInfo Slope = 
            new TrackPointAttributeInfo(TrackPointAttribute.Slope, TrackPointAttributeType.Type2, false);

        public static readonly TrackPointAttributeInfo Azimuth = 
            new TrackPointAttributeInfo(TrackPointAttribute.Azimuth, TrackPointAttributeType.Type2, false);

        /// <summary>
        /// Private, so no descriptors exist beyond the static fields, and code can compare
        /// instances by reference.
        /// </summary>
        private TrackPointAttributeInfo(TrackPointAttribute attribute, TrackPointAttributeType type, bool onlyGrowing)
        {
           this.Type = type;
           this.Attribute = attribute;
           this.OnlyGrowing = onlyGrowing;
        }

        public TrackPointAttribute Attribute { get; private set; }
        public TrackPointAttributeType Type { get; private set; }
        public bool OnlyGrowing { get; private set; }

        /// <summary>
        /// Returns the enum name, so Slope prints as "Slope".
        /// </summary>
        public override string ToString()
        {
            return this.Attribute.ToString();
        }

        /// <summary>
        /// Example: Distance with joined true yields t =&gt; t.DistanceJoined.GetDoubleValue(), and
        /// with joined false the plain Distance. DateTime ignores joined and reads Time. Any other
        /// attribute, such as Speed, throws a plain Exception.
        /// </summary>
        public Func<ITrackPoint, double> GetSelector(bool joined)
        {
            if (this.Attribute == TrackPointAttribute.Distance)
                if (joined)
                    return (t) => t.DistanceJoined.GetDoubleValue();
                else
                    return (t) => t.Distance.GetDoubleValue();

            else if (this.Attribute == TrackPointAttribute.Duration)
                if (joined)
                    return (t) => t.DurationJoined.GetDoubleValue(); 
                else
                    return (t) => t.Duration.GetDoubleValue();

            else if (this.Attribute == TrackPointAttribute.DateTime)
                return (t) => t.Time.GetDoubleValue();
            else
                throw new Exception();
        }
    }
}
