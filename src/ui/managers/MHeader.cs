using ui.layout;
using ui.x.iface;

namespace ui.managers
{
    /// <summary>
    /// The bar at the top of the screen: the player's resources, or a battle's header.
    /// </summary>
    public static class MHeader
    {
        private static IObj _header;

        public static void Default()
        {
            Coregame(HeaderUi.Default());
        }

        public static void Raid()
        {
            Coregame(HeaderUi.Raid());
        }

        public static void Arena()
        {
            Coregame(HeaderUi.Arena());
        }

        public static void Coregame(IObj header)
        {
            _header?.Destroy();
            _header = header;
            UiRoot.Add(header);
        }
    }
}
