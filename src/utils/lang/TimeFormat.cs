namespace utils.lang
{
    public static class TimeFormat
    {
        /// <summary>
        /// Seconds left as a timer: "1d 02h" from a day on, "02:03:04" from an hour on, else "03:04".
        /// A negative count shows as zero.
        /// </summary>
        public static string Format(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }

            int d = seconds / 86400, h = seconds / 3600 % 24, m = seconds / 60 % 60, s = seconds % 60;
            if (d > 0)
            {
                return d + "d " + h.ToString("00") + "h";
            }

            return (h > 0 ? h.ToString("00") + ":" : "") + m.ToString("00") + ":" + s.ToString("00");
        }
    }
}
