using ui.x.iface;

namespace ui.managers
{
    /// <summary>
    /// The main screen under the bars and windows: the world map, a region, the village or a
    /// battle. Showing one replaces the one before.
    /// </summary>
    public static class MMain
    {
        private static IObj _screen;

        public static void StageMap()
        {
        }

        public static void RegionMap(int stageId)
        {
        }

        public static void LastRegion()
        {
        }

        public static void Village()
        {
        }

        public static void Coregame(IObj pane)
        {
            Show(pane);
        }

        private static void Show(IObj screen)
        {
            _screen?.Destroy();
            _screen = screen;
            UiRoot.Add(screen);
        }
    }
}
