using System;

namespace WebSqlHelper
{
    /// <summary>Date forms for the pages.</summary>
    public class DateHelper
    {
        /// <summary>The date in the given format; empty when the text is not a date.</summary>
        public static string dateFormat(string date, string format)
        {
            DateTime value;
            if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, out value))
                return "";
            return value.ToString(format);
        }

        /// <summary>The Monday of this week (weeks run Monday to Sunday).</summary>
        public static DateTime GetMondayDate()
        {
            DateTime today = DateTime.Today;
            int offset = ((int)today.DayOfWeek + 6) % 7;
            return today.AddDays(-offset);
        }

        /// <summary>The Sunday of this week (weeks run Monday to Sunday).</summary>
        public static DateTime GetSundayDate()
        {
            return GetMondayDate().AddDays(6);
        }
    }
}
