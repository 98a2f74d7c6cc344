using Obnolia.Extensions.SupportingClasses;
using System;

namespace Obnolia.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// Provided with an assumed utc DateTime (kind is ignored), this method will return the date in local time (taking into account daily savings)
        /// Offset value should be in minutes, so for example, to convert UTC to EST (on a computer in New York City), you would use 300
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="offsetValue"></param>
        /// <returns></returns>
        public static DateTime ToLocalTime(this DateTime dateTime, int? offsetValue)
        {
            var originalDate = dateTime;
            // A positive offset moves the time back: 300 turns 17:00 into 12:00. The hour is then
            // corrected if daylight saving state differs between the two values. A null offset
            // counts as 0.
            dateTime = dateTime.AddMinutes(-1 * (offsetValue ?? 0));
            return dateTime.ApplyDaylightSavings(originalDate);
        }

        /// <summary>
        /// For us, this difference will generally mean in months, unless this is an hour or to hours apart
        /// </summary>
        /// <param name="startingDate"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static int GetMonthsBetween(this DateTime startingDate, DateTime to)
        {
            // Only the months part, 0 to 11. Dates 14 months apart return 2, because the whole
            // year goes into Years.
            var diff = DateTimeDiff.CompareDates(startingDate, to);
            return diff.Months;
        }

        /// <summary>
        /// Returns the days part of the difference, after whole years and months are taken out
        /// </summary>
        /// <param name="startingDate"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static int GetDaysBetween(this DateTime startingDate, DateTime to)
        {
            // Never negative, since CompareDates orders the two dates first.
            var diff = DateTimeDiff.CompareDates(startingDate, to);
            return diff.Days;
        }

        public static bool IsBetween(this DateTime date, DateTime startingDate, DateTime endingDate)
        {
            // Throws only when the date's Kind differs from both bounds. Otherwise Kind is
            // ignored: the comparison is by ticks, and both ends are inclusive.
            if (date.Kind != startingDate.Kind && date.Kind != endingDate.Kind)
                throw new InvalidOperationException("Starting date and ending date must have the same DateTimeKind as your comparison date");
            return startingDate <= date && date <= endingDate;
        }

        /// <summary>
        /// Provided with an assumed local DateTime, this method will return date in utc time (taking into account daily savings)
        /// Offset value should be in minutes, so for example, to convert a EST to UTC (on a computer in New York City), you would use 300
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="offsetValue"></param>
        /// <returns></returns>
        public static DateTime ToUtcTime(this DateTime dateTime, int? offsetValue)
        {
            var originalDate = dateTime;
            // The sign is the opposite of ToLocalTime, so 300 turns 12:00 into 17:00.
            dateTime = dateTime.AddMinutes(offsetValue ?? 0);
            return dateTime.ApplyDaylightSavings(originalDate);
        }

        /// <summary>
        /// This method is used to clean/prevent us from worrying about incoming UTC dates that have a kind of local time
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime ToLocalTimeFromUtc(this DateTime dateTime)
        {
            // The incoming Kind is discarded and the same ticks are read as utc. A value wrongly
            // marked local is therefore not shifted twice.
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            return dateTime.ToLocalTime();
        }

        /// <summary>
        /// This method is used to clean/prevent us from worrying about incoming local dates that have a kind of utc
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime ToUtcTimeFromLocal(this DateTime dateTime)
        {
            // The incoming Kind is discarded and the same ticks are read as local before
            // converting.
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
            return dateTime.ToUniversalTime();
        }

        public static DateTime RoundUp(this DateTime dt, TimeSpan d)
        {
            var originalDate = dt;
            // With d of 15 minutes, 10:07 gives a delta of 8 minutes and becomes 10:15. At 10:15
            // the outer modulo makes the delta 0. A zero d throws DivideByZeroException. Kind is
            // kept.
            var delta = (d.Ticks - (dt.Ticks % d.Ticks)) % d.Ticks;
            return new DateTime(dt.Ticks + delta, dt.Kind).ApplyDaylightSavings(originalDate);
        }

        public static DateTime RoundDown(this DateTime dt, TimeSpan d)
        {
            var originalDate = dt;
            // With d of 15 minutes, 10:07 loses 7 minutes and becomes 10:00.
            var delta = dt.Ticks % d.Ticks;
            return new DateTime(dt.Ticks - delta, dt.Kind).ApplyDaylightSavings(originalDate);
        }

        public static DateTime RoundToNearest(this DateTime dt, TimeSpan d)
        {
            var originalDate = dt;
            var delta = dt.Ticks % d.Ticks;
            // Exactly halfway rounds down: 10:07:30 with 15 minutes gives 10:00.
            bool roundUp = delta > d.Ticks / 2;

            var rounded = (roundUp ? dt.RoundUp(d) : dt.RoundDown(d));
            return rounded.ApplyDaylightSavings(originalDate);
        }

        /// <summary>
        /// DayOfWeek enum starts at Sunday, so Sunday is our comparison date
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns></returns>
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            var originalDate = dt;
            // Wednesday (3) with a Monday start goes 2 days back. Sunday (0) gives -1, which wraps
            // to 6. .Date then drops the time.
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date.ApplyDaylightSavings(originalDate);
        }

        /// <summary>
        /// Returns the very end of the month not taking account the current time
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime EndOfMonth(this DateTime dt)
        {
            var originalDate = dt;
            // This is midnight of the last day, not its last tick: a 30-day month yields day 30 at
            // 00:00.
            return new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month), 0, 0, 0, dt.Kind).ApplyDaylightSavings(originalDate);
        }

        public static DateTime StartOfMonth(this DateTime dt)
        {
            var originalDate = dt;
            return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, dt.Kind).ApplyDaylightSavings(originalDate);
        }

        /// <summary>
        /// Uses the machine's local zone, and an Unspecified value is treated as local. When the
        /// two values sit on opposite sides of a change, exactly one hour is added or removed. The
        /// same state on both sides leaves date unchanged.
        /// </summary>
        public static DateTime ApplyDaylightSavings(this DateTime date, DateTime originalStart)
        {
            if (TimeZoneInfo.Local.IsDaylightSavingTime(originalStart) && !TimeZoneInfo.Local.IsDaylightSavingTime(date))
            {
                date = date.AddHours(1);
            }
            else if (!TimeZoneInfo.Local.IsDaylightSavingTime(originalStart) && TimeZoneInfo.Local.IsDaylightSavingTime(date))
            {
                date = date.AddHours(-1);
            }

            return date;
        }

        /// <summary>
        /// Each Add*DaylightSavings method does the plain add first, then the one-hour correction
        /// against the starting value.
        /// </summary>
        public static DateTime AddHoursDaylightSavings(this DateTime date, double hours)
        {
            var origDate = date;
            date = date.AddHours(hours);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddSecondsDaylightSavings(this DateTime date, double seconds)
        {
            var origDate = date;
            date = date.AddSeconds(seconds);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddMinutesDaylightSavings(this DateTime date, double minutes)
        {
            var origDate = date;
            date = date.AddMinutes(minutes);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddDaysDaylightSavings(this DateTime date, double days)
        {
            var origDate = date;
            date = date.AddDays(days);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddMillisecondsDaylightSavings(this DateTime date, double milliseconds)
        {
            var origDate = date;
            date = date.AddMilliseconds(milliseconds);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddMonthsDaylightSavings(this DateTime date, int months)
        {
            var origDate = date;
            date = date.AddMonths(months);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddDaylightSavings(this DateTime date, TimeSpan timeSpan)
        {
            var origDate = date;
            date = date.Add(timeSpan);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }

        public static DateTime AddTicksDaylightSavings(this DateTime date, long valueToAdd)
        {
            var origDate = date;
            date = date.AddTicks(valueToAdd);
            date = ApplyDaylightSavings(date, origDate);

            return date;
        }
    }
}
