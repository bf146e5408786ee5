/*
 * Maps GPX extension values to WPF types and back. Display colours go through a palette table
 * indexed by enum value, and the reverse search picks the nearest opaque palette entry. Symbol
 * names are matched after reducing both sides to lowercase letters and digits. They are rebuilt
 * from enum names by splitting at the underscore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;

namespace Calririx.GpxExplorer.Data.GPX
{
    /// <summary>
    /// Converts the Garmin GPX extension values (display colours, waypoint symbol names) to the program's types and back.
    /// </summary>
    public static class Converter
    {
        // ARGB of each DisplayColor_t value, in the order of the enum
        private static readonly uint[] displayColors = {
            0xFF000000, 0xFF800000, 0xFF008000, 0xFF808000, 0xFF000080, 0xFF800080, 0xFF008080, 0xFFC0C0C0,
            0xFF808080, 0xFFFF0000, 0xFF00FF00, 0xFFFFFF00, 0xFF0000FF, 0xFFFF00FF, 0xFF00FFFF, 0xFFFFFFFF, 0x00FFFFFF
        };

        /// <summary>
        /// Symbol names that start with one of these words before the underscore are written as
        /// "Word, Colour".
        /// </summary>
        private static readonly string[] colorSymbolPrefixes = { "Flag", "Pin", "Block", "Navaid", "Buoy" };

        /// <summary>
        /// Normalized enum name to value. It is built on the first StringToSymbol call, and
        /// ToDictionary throws if two names normalize alike.
        /// </summary>
        private static Dictionary<string, WaypointSymbol> symbols;

        /// <summary>
        /// Indexes the table by the enum's integer value, so the table order must follow the enum.
        /// For an example value 0x80402010 the shifts give A 0x80, R 0x40, G 0x20 and B 0x10.
        /// </summary>
        public static Color DisplayColorToColor(DisplayColor_t color)
        {
            uint argb = displayColors[(int)color];
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// Returns the name of the DisplayColor_t value nearest to the colour.
        /// </summary>
        public static string ColorToString(Color color)
        {
            // Any fully transparent colour maps to Transparent whatever its RGB.
            if (color.A == 0)
                return DisplayColor_t.Transparent.ToString();
            int best = 0;
            int bestDistance = int.MaxValue;
            for (int i = 0; i < displayColors.Length; i++)
            {
                uint argb = displayColors[i];
                // Zero-alpha entries are skipped, so they are reached only through the branch
                // above.
                if (argb >> 24 == 0)
                    continue;
                int r = (int)((argb >> 16) & 0xFF) - color.R;
                int g = (int)((argb >> 8) & 0xFF) - color.G;
                int b = (int)(argb & 0xFF) - color.B;
                // The squared RGB distance is used, and alpha is ignored. Because the comparison
                // is strict, on a tie the earlier entry wins.
                int distance = r * r + g * g + b * b;
                if (distance < bestDistance)
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            // Casting the index back relies on the same table and enum order.
            return ((DisplayColor_t)best).ToString();
        }

        /// <summary>
        /// Converts a Garmin symbol name ("Flag, Blue", "City (Small)", "Golf Course") to WaypointSymbol; Unknown if there is none.
        /// </summary>
        public static WaypointSymbol StringToSymbol(string symbol)
        {
            // A null name would throw inside Normalize.
            if (symbols == null)
                symbols = Enum.GetValues(typeof(WaypointSymbol)).Cast<WaypointSymbol>()
                    .ToDictionary(s => Normalize(s.ToString()));
            WaypointSymbol result;
            // For example "Flag, Blue" and an enum name Flag_Blue both normalize to "flagblue".
            // "City (Small)" matches City_Small.
            return symbols.TryGetValue(Normalize(symbol), out result) ? result : WaypointSymbol.Unknown;
        }

        /// <summary>
        /// Converts WaypointSymbol to the Garmin symbol name.
        /// </summary>
        public static string SymbolToString(WaypointSymbol symbol)
        {
            string name = symbol.ToString();
            int separator = name.IndexOf('_');
            // The separator must not be at index 0, and the prefix before it must be a colour
            // prefix.
            if (separator > 0 && colorSymbolPrefixes.Contains(name.Substring(0, separator)))
            {
                string color = name.Substring(separator + 1);
                // Inserts a slash before the first capital after the first letter, only once. For
                // example "Pin_DarkBlue" becomes "Pin, Dark/Blue".
                for (int i = 1; i < color.Length; i++)
                {
                    if (char.IsUpper(color[i]))
                    {
                        color = color.Substring(0, i) + "/" + color.Substring(i);
                        break;
                    }
                }
                return name.Substring(0, separator) + ", " + color;
            }
            // The three city sizes put the part after the underscore in brackets, for example
            // "City (Small)".
            if (symbol == WaypointSymbol.City_Small || symbol == WaypointSymbol.City_Medium || symbol == WaypointSymbol.City_Large)
                return name.Substring(0, separator) + " (" + name.Substring(separator + 1) + ")";
            // Every other name swaps underscores for spaces, for example "Golf_Course" becomes
            // "Golf Course".
            return name.Replace('_', ' ');
        }

        private static string Normalize(string name)
        {
            // Drops spaces, commas, brackets and every other non-alphanumeric character, then
            // lowercases.
            return new string(name.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
        }
    }
}
