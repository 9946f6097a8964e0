/*
 * Formats durations as clock text. The double and long overloads read their value as milliseconds
 * and then reuse the TimeSpan format.
 */
using System;

namespace Xpool.Utils
{
    public static class TimeFormatExtensions
    {
        public static string ToTimeString(this TimeSpan value)
        {
            // Only the hours component is used, so days are dropped: 1 day 2 hours gives
            // "02:00:00".
            return value.ToString(@"hh\:mm\:ss");
        }

        public static string ToTimeString(this double value)
        {
            return TimeSpan.FromMilliseconds(value).ToTimeString();
        }

        public static string ToTimeString(this long value)
        {
            return ((double)value).ToTimeString();
        }

        public static string ToHmsString(this TimeSpan value, string hmsFormat = "{0,2:00}:{1,2:00}:{2,2:00}")
        {
            // TotalHours is truncated, so days fold into the hours: 1 day 1 minute prints
            // "24:01:00".
            return string.Format(hmsFormat, (int)value.TotalHours, value.Minutes, value.Seconds);
        }

        public static string ToRoundedDaysHmsString(
            this TimeSpan value, int days,
            string hmsFormat = "{0,2:00}:{1,2:00}:{2,2:00}",
            string daysFormat = "{0} DAYS")
        {
            // Durations up to the day limit keep hours, minutes and seconds. Longer ones round to
            // whole days, with ties going to the even number, so 60 hours with days set to 1 gives
            // "2 DAYS".
            if (value.TotalMilliseconds <= TimeSpan.FromDays(days).TotalMilliseconds)
                return value.ToHmsString(hmsFormat);

            return string.Format(daysFormat, Math.Round(value.TotalDays));
        }
    }
}
