namespace Core.Helper
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// The same day at the given time of day; null stays null.
        /// </summary>
        public static DateTime? ChangeTime(DateTime? date, int hours, int minutes, int seconds, int milliseconds)
        {
            if (date == null) return null;
            return date.Value.Date.Add(new TimeSpan(0, hours, minutes, seconds, milliseconds));
        }
    }
}
