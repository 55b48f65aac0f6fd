using ui.x;
using ui.x.iface;
using utils.SimpleJSON;

namespace ui.layout.windows.clans
{
    /// <summary>
    /// Clan crests. A crest is one number (the server's emblem); -1 is no crest. Its art is the
    /// crest picture of that number.
    /// </summary>
    public static class CrestUtils
    {
        /// <summary>
        /// An absent or empty emblem is no crest.
        /// </summary>
        public static long Parse(JSONNode emblem)
        {
            long crest;
            return long.TryParse(emblem.Value, out crest) ? crest : -1;
        }

        public static IObj Tiny(long crest)
        {
            return X.Img("clan.crest." + crest, 40, 40);
        }

        public static IObj Large(long crest)
        {
            return X.Img("clan.crest." + crest, 128, 128);
        }
    }
}
