/*
 * Provides shared Unicode symbol strings and a helper that deletes all whitespace, so spaces, tabs
 * and line breaks anywhere in a string are removed, e.g. " a b c " becomes "abc".
 */
using System;
using System.Text.RegularExpressions;

namespace Calririx.Common.Extensions
{
    public static class StringExtension
    {
        public static readonly string DotOperator = "∙";
        public static readonly string SuperscriptTwo = "²";
        public static readonly string SuperscriptOne = "¹";
        public static readonly string SuperscriptMinus = "⁻";
        public static readonly string PerMille = "‰";
        
        public static string RemoveWhiteChars(this string input)
        {
            Regex r = new Regex(@"\s+");
            return r.Replace(input, String.Empty);
        }
    }
}
