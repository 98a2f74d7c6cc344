using System;

namespace Obnolia.Extensions.SupportingClasses
{
    /// <summary>
    /// Holds a calendar difference as separate parts, where Years and Months are whole calendar
    /// units, not fixed lengths. The parameterless constructor leaves every part zero.
    /// </summary>
    public class DateTimeDiff
    {
        public int Years { get; private set; }
        public int Months { get; private set; }
        public int Days { get; private set; }
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int Seconds { get; private set; }
        public int Milliseconds { get; private set; }

        public DateTimeDiff() { }
        public DateTimeDiff(int years, int months, int days, int hours, int minutes, int seconds, int milliseconds)
        {
            this.Years = years;
            this.Months = months;
            this.Days = days;
            this.Hours = hours;
            this.Minutes = minutes;
            this.Seconds = seconds;
            this.Milliseconds = milliseconds;
        }

        /// <summary>
        /// Compares two dates and then finds the difference in their year, months, days, hours, minutes, seconds, and milliseconds...
        /// Order doesn't matter as the dates are swapped when needed, so the difference is always positive; this code was ported from JS
        /// </summary>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <returns></returns>
        public static DateTimeDiff CompareDates(DateTime date1, DateTime date2)
        {
            // The comparison is by ticks only, so Kind is ignored. Equal dates give all zeros.
            if (date2 < date1)
            {
                var temp = date1;
                date1 = date2;
                date2 = temp;
            }

            var tmpDate = date1;
            int y = 0, m = 0, d = 0;
            var phase = Phase.Years;
            var diff = new DateTimeDiff();
            // tmpDay keeps the start day before AddYears or AddMonths can clamp it, for example
            // day 29 of a leap February becoming 28.
            int tmpDay = tmpDate.Day;

            // Counts whole years from the start, then whole months on top of those, then whole
            // days. Each loop steps one unit at a time, so cost grows with the size of the
            // difference.
            while (phase != Phase.Done)
            {
                switch (phase)
                {
                    case Phase.Years:
                        // Years use plain AddYears, while months and days use the
                        // daylight-saving-corrected adds.
                        if (tmpDate.AddYears(y + 1) > date2)
                        {
                            phase = Phase.Months;
                            tmpDate = tmpDate.AddYears(y);
                        }
                        else
                        {
                            y++;
                        }
                        break;
                    case Phase.Months:
                        if (tmpDate.AddMonthsDaylightSavings(m + 1) > date2)
                        {
                            phase = Phase.Days;
                            tmpDate = tmpDate.AddMonthsDaylightSavings(m);

                            // while in JS its date is relative to the first of the month, it works different in c#... for instance, if you were between January 31 and March 1, in JS that would be a month
                            // while in .net, it would try to add a month and February 31 is an invalid date, so it does Feb 28... so we'll check for that here (day of month less than original and day of month >= previous month days)
                            if (tmpDate.Day < tmpDay && tmpDay <= DateTime.DaysInMonth(tmpDate.Year, tmpDate.Month))
                                tmpDate = tmpDate.AddDaysDaylightSavings(tmpDay - tmpDate.Day);
                        }
                        else
                        {
                            m++;
                        }
                        break;
                    case Phase.Days:
                        if (tmpDate.AddDaysDaylightSavings(d + 1) > date2)
                        {
                            tmpDate = tmpDate.AddDaysDaylightSavings(d);

                            // Only the time parts of the remainder are kept; its Days part is not
                            // read.
                            var timeDiff = date2 - tmpDate;
                            diff = new DateTimeDiff(y, m, d, timeDiff.Hours, timeDiff.Minutes, timeDiff.Seconds, timeDiff.Milliseconds);
                            phase = Phase.Done;
                        }
                        else
                        {
                            d++;
                        }
                        break;
                }
            }

            return diff;
        }
    }
}
