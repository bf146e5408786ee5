using System;
using System.Collections.Generic;
using Calririx.Common.Extensions;
using System.Globalization;

namespace Calririx.Common
{
    /// <summary>
    /// Parses a number with an optional unit suffix and converts it through that unit's coefficient
    /// or function.
    /// </summary>
    public class ValueParser
    {
        List<Unit> units = new List<Unit>();

        struct Unit
        {
            public Unit(string name, double coefficient)
                : this()
            {
                this.Name = name;
                this.Coefficient = coefficient;
            }

            public Unit(string name, Func<double, double> convertFunc)
                : this()
            {
                this.Name = name;
                this.ConvertFunc = convertFunc;
            }

            public string Name { get; private set; }
            public double Coefficient { get; private set; }
            public Func<double, double> ConvertFunc { get; private set; }
        }

        /// <summary>
        /// Defines new unit that can be present in the parsed value.
        /// </summary>
        /// <param name="name">Unit name</param>
        /// <param name="coefficient">Coefficient by which the value will be multiplied</param>
        public void AddUnit(string name, double coefficient)
        {
            // Units can only be added before Seal, and sealing cannot be undone.
            if (isSealed)
                throw new InvalidOperationException("ValueParser je již zapečetěný");

            units.Add(new Unit(name, coefficient));
        }

        /// <summary>
        /// Defines new unit that can be present in the parsed value.
        /// </summary>
        /// <param name="name">Unit name</param>
        /// <param name="convertFunc">Function used for conversion, which takes amount in the unit specified by name</param>
        public void AddUnit(string name, Func<double, double> convertFunc)
        {
            if (isSealed)
                throw new InvalidOperationException("ValueParser je již zapečetěný");

            units.Add(new Unit(name, convertFunc));
        }

        bool isSealed;
        /// <summary>
        /// Seals a class so no new units can be defined
        /// </summary>
        public void Seal()
        {
            isSealed = true;
        }

        /// <summary>
        /// Try to convert an input value
        /// </summary>
        /// <param name="input">Input value to be parsed</param>
        /// <param name="result">The result of the conversion</param>
        /// <returns>Value indicating whether the conversion has succeeded</returns>
        public bool TryParse(string input, out double result)
        {
            input = input.RemoveWhiteChars();
            // Current-culture group separators are removed, so with ',' as the separator "1,000km"
            // becomes "1000km".
            input = input.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty);
            // A plain number is returned as is, without any unit conversion.
            if (double.TryParse(input, out result))
                return true;

            // Units are tried in the order they were added, with case-insensitive suffix matching.
            // The first unit whose remaining prefix parses wins, so "5km" can fall past a unit "m"
            // to "km".
            foreach (var item in units)
            {
                if (input.EndsWith(item.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    var resultString = input.Substring(0, input.Length - item.Name.Length);
                    if (double.TryParse(resultString, out result))
                    {
                        // A unit has either a function or a coefficient; e.g. "2km" with
                        // coefficient 1000 gives 2000.
                        if (item.ConvertFunc != null)
                            result = item.ConvertFunc(result);
                        else
                            result *= item.Coefficient;
                        return true;
                    }
                }
            }

            // On failure the out value is always 0.
            result = 0;
            return false;
        }

        /// <summary>
        /// Tries to convert a string and throws an exception if it is unsuccessful.
        /// </summary>
        /// <param name="input">Input value to be parsed.</param>
        /// <returns>The parsed value</returns>
        public double Parse(string input)
        {
            double result;
            bool success = this.TryParse(input, out result);
            // Parse is TryParse that throws FormatException instead of returning false.
            if (!success)
                throw new FormatException("Chybný formát.");
            return result;
        }
    }
}
