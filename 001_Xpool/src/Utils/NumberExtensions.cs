/*
 * Formatting helpers for coin amounts.
 */
using System.Globalization;

namespace Xpool.Utils
{
    public static class NumberExtensions
    {
        private static readonly string[] Suffixes = {"", "K", "M", "B", "T"};

        /// <summary>1234567 -> "1,234,567".</summary>
        public static string ToCommaSeparatedString(this long value) => value.ToString("#,0", CultureInfo.InvariantCulture);

        /// <summary>Divides by a thousand, adding K, M, ..., until the number has at most maxDigits digits.</summary>
        public static string ToShortenedString(this long value, int maxDigits, string format)
        {
            var suffix = 0;
            while (value.ToString(CultureInfo.InvariantCulture).TrimStart('-').Length > maxDigits && suffix < Suffixes.Length - 1)
            {
                value /= 1000;
                suffix++;
            }

            return value.ToString(format, CultureInfo.InvariantCulture) + Suffixes[suffix];
        }
    }
}
