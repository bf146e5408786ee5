using System;
using System.ComponentModel;
using Calririx.Common.ValueTypes;

namespace Calririx.Common
{
    /// <summary>
    /// Prezentuje vzdálenost
    /// </summary>
    [TypeConverter(typeof(StringValueConverter<Distance>))]
    public struct Distance: IFormattable, IPhysicalQuantity
    {
        /// <summary>
        /// Sizes in metres: 1 mile = 1760 yd = 1609.344 m.
        /// </summary>
        const Double Foot = 0.3048;
        const Double Yard = 0.9144;
        const Double Mile = 1609.344;
        /// <summary>
        /// Always in metres.
        /// </summary>
        private Double _distance;
        public static readonly ValueParser Parser;

        #region KONPSTRUKTORY

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="Coordinate1">První souřadnice</param>
        /// <param name="Coordinate2">Druhá souřadnice</param>
        public Distance(GpsCoordinates Coordinate1, GpsCoordinates Coordinate2)
        {
            _distance = GetDistance(Coordinate1, Coordinate2);
        }

        public Distance(double metres)
        {
            _distance = metres;
        }

        #endregion

        #region METODY

        /// <summary>
        /// Vypočítá vzdálenost mezi dvěma souřadnicemi
        /// </summary>
        /// <param name="Coordinate1">První souřadnice</param>
        /// <param name="Coordinate2">Druhá souřadnice</param>
        /// <returns>Vzdálenost mezi dvěma souřadnicemi v metrech</returns>
        public static Double GetDistance(GpsCoordinates Coordinate1, GpsCoordinates Coordinate2)
        {
            /* Degrees to radians = 2 * PI * (degrees) / (360) */

            if (Coordinate1 == Coordinate2)
            {
                // Equal points return exactly 0 without going through Acos.
                return 0;
            }
            else
            {
                Double lat1 = Coordinate1.LatTotalDegree;
                Double lat2 = Coordinate2.LatTotalDegree;
                Double lon1 = Coordinate1.LonTotalDegree;
                Double lon2 = Coordinate2.LonTotalDegree;
                lat1 *= (Math.PI / 180.0);
                lat2 *= (Math.PI / 180.0);
                lon1 *= (Math.PI / 180.0);
                lon2 *= (Math.PI / 180.0);

                // Spherical law of cosines on a sphere of radius 6378137 m. Rounding can push the
                // cosine just past ±1 for very close or opposite points, where Acos would return
                // NaN, so the value is clamped. For example, 1° of longitude on the equator gives
                // 6378137 × π/180 ≈ 111319 m.
                return 6378137.0 * Math.Acos(Math.Max(-1.0, Math.Min(1.0, Math.Sin(lat2) * Math.Sin(lat1) + Math.Cos(lat2) * Math.Cos(lat1) * Math.Cos(lon2 - lon1))));
            }
        }

        /// <summary>
        /// Prevede vzdalenost na hodnotu v metrech
        /// </summary>
        /// <param name="distance">Vzdalenost</param>
        /// <returns>Vzdalenost v metrech</returns>
        public static implicit operator Double(Distance distance)
        {
            return distance._distance;
        }

        public static implicit operator Distance(double a)
        {
            return new Distance(a);
        }

        /// <summary>
        /// Prevede vzdalenost ziskanou z funkce GetDistance na retezec s pripadnou jednotkou
        /// </summary>
        /// <returns>Retezec s jednotkou</returns>
        public override string ToString()
        {
            // A call to ToString() picks this override, not the overload below with its default
            // argument. It uses the unit from the settings with three decimals.
            return ToString(UnitsSettings.Instance.Distance, 3);
        }

        /// <summary>
        /// Prevede vzdalenost ziskanou z funkce GetDistance na retezec s pripadnou jednotkou
        /// </summary>
        /// <param name="MeasurmentSystem">Vyber pozadovaneho systemu (metricky nebo imperialni)</param>
        /// <returns>Retezec s jednotkou</returns>
        public String ToString(MeasurmentSystem MeasurmentSystem = MeasurmentSystem.Metric)
        {
            if (MeasurmentSystem == global::Calririx.Common.MeasurmentSystem.Metric)
            {
                // Unit and decimals follow the size so that about three significant digits show.
                // For example, 50 m gives "50.00 m", 1500 m gives "1.50 km" and 250000 m gives
                // "250 km", with the decimal mark of the current culture.
                if (this._distance < 100) return ToString(DistanceUnit.Meter, 2);
                else if (this._distance < 1000) return ToString(DistanceUnit.Meter, 1);
                else if (this._distance < 10000) return ToString(DistanceUnit.Kilometre, 2);
                else if (this._distance < 100000) return ToString(DistanceUnit.Kilometre, 1);
                else return ToString(DistanceUnit.Kilometre, 0);
            }
            else
            {
                // Below one mile, yards are shown. 16093.44 m and 160934.4 m are 10 and 100 miles.
                // For example, 1000 m gives about 1,093.6 yd.
                if (this._distance < Mile) return ToString(DistanceUnit.Yard, 1);
                else if (this._distance < 16093.44) return ToString(DistanceUnit.Mile, 2);
                else if (this._distance < 160934.4) return ToString(DistanceUnit.Mile, 1);
                else return ToString(DistanceUnit.Mile, 0);
            }
        }

        /// <summary>
        /// Vrátí jedu vzdálenost v požadovaných jednotkách
        /// </summary>
        public String ToString(DistanceUnit Unit, Int32 DecimalPlaceCount = 0)
        {
            switch (Unit)
            {
                case DistanceUnit.Meter:
                    // N adds group separators and follows the current culture.
                    return String.Format("{0:N" + DecimalPlaceCount + "} m", GetDistanceValue(DistanceUnit.Meter));

                case DistanceUnit.Kilometre:
                    return String.Format("{0:N" + DecimalPlaceCount + "} km", GetDistanceValue(DistanceUnit.Kilometre));

                case DistanceUnit.Yard:
                    return String.Format("{0:N" + DecimalPlaceCount + "} yd", GetDistanceValue(DistanceUnit.Yard));

                case DistanceUnit.Mile:
                    return String.Format("{0:N" + DecimalPlaceCount + "} mil", GetDistanceValue(DistanceUnit.Mile));
            }
            throw new ArgumentException("Unsupported distance unit","Unit");
        }

        /// <summary>
        /// Vrátí číselnou hodnotu udávající vzdálenost v požadované jednotce
        /// </summary>
        /// <param name="Unit">Jednotka použita pro výstup</param>
        /// <returns>Vrací čísolou hodnotu v požadovaném formátu</returns>
        /// <exception cref="System.ArgumentException">Invalid value of argument</exception>
        public Double GetDistanceValue(DistanceUnit Unit)
        {
            switch (Unit)
            {
                case DistanceUnit.Meter:
                    return this._distance;

                case DistanceUnit.Kilometre:
                    return this._distance / 1000;

                case DistanceUnit.Yard:
                    return this._distance / Yard;

                case DistanceUnit.Mile:
                    return this._distance / Mile;
            }
            throw new ArgumentException("Invalid value of argument", "Unit");
        }

        /// <summary>
        /// Slouží pro formátováni hodnoty pozični třídy
        /// </summary>
        /// <param name="format">Zadané řetězedc</param>
        public string ToString(string format, System.IFormatProvider formatProvider)
        {
            // formatProvider is not used. A null, empty or unknown format falls back to metric
            // auto-scaling, not to the unit in the settings.
            switch ((format ?? string.Empty).ToLower())
            {
                case "km":
                    return ToString(DistanceUnit.Kilometre, 3);
                case "mil":
                    return ToString(DistanceUnit.Mile, 3);
                case "m":
                    return ToString(DistanceUnit.Meter, 2);
                case "yd":
                    return ToString(DistanceUnit.Yard, 2);

                default:
                    return ToString(MeasurmentSystem.Metric);

            }
        }

        #endregion

        #region OPERATORY

        /// <summary>
        /// Vrací součet dvou vzdálenosti
        /// </summary>
        /// <param name="d1">Vzdalenost 1</param>
        /// <param name="d2">Vzdalenost 2</param>
        /// <returns>Sečtené vzdálenosti</returns>
        public static Distance operator +(Distance d1, Distance d2)
        {
            return new Distance((Double) d1 + (Double) d2);
        }

        /// <summary>
        /// Vrací součet vzdálenosti a hodnoty
        /// </summary>
        /// <param name="d1">Vzdálenost</param>
        /// <param name="d2">Hodnota v metrech</param>
        /// <returns>Vrací sečtenou vzdálenost a hodnotu</returns>
        public static Distance operator +(Distance d1, Double d2)
        {
            // d2 is taken as metres.
            return new Distance(d1.GetDistanceValue(DistanceUnit.Meter) + d2);
        }

        #endregion

        /// <summary>
        /// The registered unit names match the suffixes that ToString(DistanceUnit) writes.
        /// </summary>
        static Distance()
        {
            Parser = new ValueParser();
            Parser.AddUnit("m", 1);
            Parser.AddUnit("km", 1000);
            Parser.AddUnit("mil", Mile);
            Parser.AddUnit("yd", Yard);
        }

        public double GetValue()
        {
            return this._distance;
        }
    }
}
