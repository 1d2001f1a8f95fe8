/*
 * Date helpers: an age in whole years from a nullable birthday, and a week number.
 */
using System;
using System.Globalization;

namespace ValraLin.FrameWork.Extensions
{
    public static class DateTimeExtensions
    {
        public static int GetAge(this DateTime? birthday)
        {
            // Null, the two sentinel extremes and future birthdays all give 0 instead of a
            // negative or meaningless age.
            if (birthday == null || birthday == DateTime.MaxValue || birthday == DateTime.MinValue || birthday > DateTime.Now)
                return 0;

            var today = DateTime.Today;

            var result = today.Year - birthday.Value.Year;
            // One year is taken off while this year's birthday is still ahead. Example: born month
            // 5 day 10, today month 5 day 9, with years 24 apart: the months are equal and 9 < 10,
            // so the result is 23.
            if ((today.Month < birthday.Value.Month) || ((today.Month == birthday.Value.Month) && (today.Day < birthday.Value.Day)))
                result--;

            return result;
        }

        public static int WeekNumber(this DateTime date)
        {
            var calendar = CultureInfo.InvariantCulture.Calendar;
            var day = calendar.GetDayOfWeek(date);
            // Moving Monday to Wednesday forward three days lands on that week's Thursday to
            // Saturday. GetWeekOfYear then counts the week by the year its Thursday falls in,
            // matching ISO 8601 numbers at year ends.
            if ((day >= DayOfWeek.Monday) && (day <= DayOfWeek.Wednesday))
            {
                date = date.AddDays(3);
            }
            return calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }
    }
}
