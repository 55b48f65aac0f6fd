using ui.layout;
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
        private static int _lastRegion;

        public static void StageMap()
        {
            Show(MapUi.Stage());
        }

        public static void RegionMap(int stageId)
        {
            _lastRegion = stageId;
            Show(MapUi.Region(stageId));
        }

        /// <summary>
        /// Back to the region shown last, or to the world map when none was.
        /// </summary>
        public static void LastRegion()
        {
            if (_lastRegion == 0)
            {
                StageMap();
            }
            else
            {
                RegionMap(_lastRegion);
            }
        }

        public static void Village()
        {
            Show(VillageUi.Village());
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
