using System;
using system.localization;

namespace utils
{
    public static class DateUtils
    {
        /// <summary>
        /// A unix timestamp as local day and time, e.g. "07.03 14:05".
        /// </summary>
        public static L FormatTsSimple(int ts)
        {
            return L.Fixed(DateTimeOffset.FromUnixTimeSeconds(ts).ToLocalTime().ToString("dd.MM HH:mm"));
        }
    }
}
