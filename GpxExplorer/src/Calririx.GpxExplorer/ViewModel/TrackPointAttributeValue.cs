using System;
using System.Text;
using Calririx.Common.ValueTypes;
using Calririx.GpxExplorer.Localization;

namespace Calririx.GpxExplorer.ViewModel
{
    public struct TrackPointAttributeValue<T> where T : struct
    {
        public TrackPointAttributeValue(T value, bool guessed)
            : this()
        {
            val = value;
            state = guessed ? AttributeValueState.ValueGuessed : AttributeValueState.ValueAvailable;
        }

        public TrackPointAttributeValue(T value)
            : this(value, false)
        {
        }


        T val;
        AttributeValueState state;

        public T Value 
        {
            get
            {
                // A guessed value is still returned. Only the two empty states throw.
                if (this.state == AttributeValueState.ValueUnavailable || this.state == AttributeValueState.ValueUnset)
                    throw new InvalidOperationException("TrackPointAttributeValue nemá hodnotu");
                return val;
            }
        }

        public AttributeValueState State { get { return state; } }
        
        /// <summary>
        /// A plain T converts to an available value, never a guessed one.
        /// </summary>
        public static implicit operator TrackPointAttributeValue<T>(T value)
        {
            return new TrackPointAttributeValue<T>(value, false);
        }

        public override string ToString()
        {
            switch (state)
            {
                case AttributeValueState.ValueAvailable:
                    return val.ToString();
                case AttributeValueState.ValueUnset:
                    return LocalizationManager.Instance.GetString("unset");
                case AttributeValueState.ValueGuessed:
                    // For example, a guessed 12.5 is shown as "[12.5]".
                    return string.Format("[{0}]", val.ToString());       
                case AttributeValueState.ValueUnavailable:
                    return LocalizationManager.Instance.GetString("unavailable");
                default:
                    throw new Exception("Unknown AttributeValueState");
            }
        }

        public double GetDoubleValue()
        {
            double d;
            // The check uses the value's runtime type and reads val whatever the state, so an
            // empty state converts default(T).
            var t = val.GetType();

            if (typeof(IPhysicalQuantity).IsAssignableFrom(t))
            {
                d = ((IPhysicalQuantity)(object)val).GetValue();
            }
            else if (t == typeof(double))
            { 
                d = (double)Convert.ChangeType(val, typeof(double));
            }
            else if (t == typeof(TimeSpan))
            {
                // TimeSpan becomes total seconds. For example, 1 minute 30 seconds gives 90.
                return ((TimeSpan)Convert.ChangeType(val, typeof(TimeSpan))).TotalSeconds;
            }
            else if (t == typeof(DateTime))
            {
                // DateTime becomes whole seconds since DateTime.MinValue. The long division drops
                // any fraction, so 1.5 seconds' worth of ticks gives 1.
                return ((DateTime)Convert.ChangeType(val, typeof(DateTime))).Ticks/TimeSpan.TicksPerSecond;
            }
            else
            {
                throw new Exception("Unsupported Type");
            }

            return d;
        }

        public TrackPointAttributeValue<double> ToDouble()
        {
            // The double copy keeps the original state. A guessed TimeSpan thus stays guessed as a
            // double and still prints in brackets.
            var ret = new TrackPointAttributeValue<double>();
            ret.val = GetDoubleValue();
            ret.state = state;
            return ret;
        }

        /// <summary>
        /// značí, že hodnota je známá nebo zvolená ručně
        /// </summary>
        public bool HasValue 
        {
            get { return state == AttributeValueState.ValueAvailable || state == AttributeValueState.ValueGuessed; }
        }

        /// <summary>
        /// značí, že hodnota je záměrně prázdná
        /// </summary>
        public bool IsUnset {
            get { return state == AttributeValueState.ValueUnset; }
        }

        /// <summary>
        /// značí, že hodnota je zvolena ručně
        /// </summary>
        public bool IsGuessed
        {
            get { return state == AttributeValueState.ValueGuessed; }
        }

        /// <summary>
        /// značí, že hodnota je nedostupná. Nelze ji spočítat
        /// </summary>
        public bool IsUnavailable
        {
            get { return state == AttributeValueState.ValueUnavailable; }
        }

        public static TrackPointAttributeValue<T> CreateUnset()
        {
            // This starts from the default struct, so val is default(T) and only the state is set.
            var ret = new TrackPointAttributeValue<T>();
            ret.state = AttributeValueState.ValueUnset;
            return ret;
        }

        public static TrackPointAttributeValue<T> CreateUnavailable()
        {
            var ret = new TrackPointAttributeValue<T>();
            ret.state = AttributeValueState.ValueUnavailable;
            return ret;
        }
    }
}
