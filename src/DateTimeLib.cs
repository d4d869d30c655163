/*
 * Builds Japanese-style date and time text from DateTime values using a small pattern language.
 * Each letter in a pattern adds one field, and any other character is copied as is. DateTimeLib
 * adds Min, Max and range strings built from those patterns.
 */
using System;

namespace daldenia.PSXDTV
{
    static class DateTimeExtensions
    {
        public static string ToDateTimeString(this DateTime date)
        {
            return FormatString(date, "MDw H:m");
        }

        public static string ToDateString(this DateTime date)
        {
            return FormatString(date, "MDw");
        }
        public static string ToTimeString(this DateTime date)
        {
            return FormatString(date, "H:m");
        }
        public static string ToMonthDayString(this DateTime date, bool weekDays)
        {
            return FormatString(date, weekDays ? "MDw" : "MD");
        }
        /// <summary>
        /// Each pattern character is handled on its own. Y, M, D and w add year, month, day and a
        /// bracketed weekday from the resource table, indexed by DayOfWeek where Sunday is 0; H and
        /// m add hour and minute. M, D and H are space-padded to width two and m is zero-padded, so
        /// month 3, day 5, hour 9, minute 7 under "MDw H:m" gives " 3月 5日", the bracketed weekday,
        /// then " 9:07". An empty pattern returns an empty string.
        /// </summary>
        public static string FormatString(this DateTime date,string format)
        {
            string text = "";
            int p = 0;
            foreach (char c in format)
            {
                switch (c)
                {
                    case 'Y': text += String.Format("{0:D}年", date.Year); break;
                    case 'M': text += String.Format("{0,2:D}月", date.Month); break;
                    case 'D': text += String.Format("{0,2:D}日", date.Day); break;
                    case 'w': text += "("+Properties.Resources.WeekDays[(int)date.DayOfWeek]+")"; break;
                    case 'H': text += String.Format("{0,2:D}", date.Hour); break;
                    case 'm': text += String.Format("{0:D2}", date.Minute); break;
                    default: text += c; break;
                }
                p++;
            }
            return text;

        }
    }
    static class DateTimeLib
    {
        /// <summary>
        /// When both values are equal, rhs is returned; Max does the same.
        /// </summary>
        public static DateTime Min(DateTime lhs,DateTime rhs)
        {
            return (lhs < rhs) ? lhs : rhs;
        }
        public static DateTime Max(DateTime lhs,DateTime rhs)
        {
            return (lhs > rhs) ? lhs : rhs;
        }
        public static String GetDateRangeString(DateTime begin,DateTime end)
        {
            // Only calendar dates are compared. A range ending later the same day shows just the
            // end time, while one that crosses midnight also shows the end month and day, without
            // a weekday.
            if(begin.Date==end.Date)
            {
                return begin.ToDateTimeString()+" ～ "+end.ToTimeString();
            }
            return begin.ToDateTimeString() + " ～ " + end.ToMonthDayString(false) + " " + end.ToTimeString();
        }
        public static String GetTimeRangeString(DateTime begin,DateTime end)
        {
            return begin.ToTimeString()+" ～ "+end.ToTimeString();
        }
    }
}
