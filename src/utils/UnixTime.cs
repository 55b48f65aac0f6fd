using System;

namespace utils
{
    public static class UnixTime
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC, with the fraction of the second.
        /// </summary>
        public static double Microtime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
        }
    }
}
