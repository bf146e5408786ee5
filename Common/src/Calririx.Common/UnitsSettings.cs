/*
 * Holds the user's preferred display units as user-scoped application settings, reached through
 * the single Instance made by the static constructor. Each property reads or writes its entry by
 * name and casts it to its enum, and its default is given as the enum member name. Distance and
 * Slope formatting read Instance to choose their units.
 */
using System.Configuration;

namespace Calririx.Common
{
    public sealed class UnitsSettings : ApplicationSettingsBase
    {
        private static UnitsSettings instance;

        /// <summary>
        /// The private constructor keeps outside code from making other instances, so every reader
        /// shares one set of values.
        /// </summary>
        private UnitsSettings()
        {
        }

        static UnitsSettings()
        {
            instance = new UnitsSettings();
        }

        public static UnitsSettings Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The indexer key must match the property name, since ApplicationSettingsBase stores each
        /// setting under its property's name.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Degrees")]
        public CoordinationFormat Gps
        {
            get
            {
                return (CoordinationFormat)this["Gps"];
            }
            set
            {
                this["Gps"] = value;
            }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("MetersPerSecond2")]
        public AccelerationUnit Acceleration
        {
            get
            {
                return (AccelerationUnit)this["Acceleration"];
            }
            set
            {
                this["Acceleration"] = value;
            }
        }

        /// <summary>
        /// Distance.ToString formats with this unit at three decimal places.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Kilometre")]
        public DistanceUnit Distance
        {
            get
            {
                return (DistanceUnit)this["Distance"];
            }
            set
            {
                this["Distance"] = value;
            }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("KilometersPerHour")]
        public SpeedUnit Speed
        {
            get
            {
                return (SpeedUnit)this["Speed"];
            }
            set
            {
                this["Speed"] = value;
            }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Percentage")]
        public SlopeUnit Slope
        {
            get
            {
                return (SlopeUnit)this["Slope"];
            }
            set
            {
                this["Slope"] = value;
            }
        }
    }
}
