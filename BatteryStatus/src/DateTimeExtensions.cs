/*
 * Truncates a DateTime to midnight on the first day of its week or month, with the week start
 * taken from the current thread's culture.
 */
namespace BatteryStatus
{
    using System;
    using System.Threading;

    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt)
        {
            // Because the culture is read per call, the same date can give different week starts
            // on threads with different cultures.
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            DayOfWeek fdow = ci.DateTimeFormat.FirstDayOfWeek;
                       
            DateTime date = dt.Date;            

            // Adding 7 keeps the remainder non-negative. With Monday first and dt a Thursday,
            // (7+4-1)%7=3, so three days back.
            int diff = (7 + ((int)date.DayOfWeek - (int)fdow)) % 7;
            return date.AddDays(-diff);
        }

        public static DateTime StartOfMonth(this DateTime dt)
        {
            // The time of day is dropped first, so the result is always midnight.
            DateTime date = dt.Date;            

            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
