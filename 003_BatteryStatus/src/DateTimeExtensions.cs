namespace BatteryStatus
{
    using System;
    using System.Threading;

    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt)
        {
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            DayOfWeek fdow = ci.DateTimeFormat.FirstDayOfWeek;
                       
            DateTime today = DateTime.Today;            

            // Adding 7 keeps the remainder non-negative. With Monday first and today Thursday,
            // (7+4-1)%7=3, so three days back.
            int diff = (7 + ((int)DateTime.Today.DayOfWeek - (int)fdow)) % 7;
            return today.AddDays(-diff);
        }

        public static DateTime StartOfMonth(this DateTime dt)
        {
            DateTime today = DateTime.Today;            

            return new DateTime(today.Year, DateTime.Today.Month, 1);
        }
    }
}
