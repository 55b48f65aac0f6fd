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
        }

        public static void Raid()
        {
        }

        public static void Coregame(IObj header)
        {
            Show(header);
        }

        private static void Show(IObj header)
        {
            _header?.Destroy();
            _header = header;
            UiRoot.Add(header);
        }
    }
}
