using coregame.engine;
using ui.layout;
using ui.layout.core;
using ui.x.iface;

namespace ui.managers
{
    /// <summary>
    /// The bar at the bottom of the screen: the navigation, or a battle's skills.
    /// </summary>
    public static class MFooter
    {
        private static IObj _footer;

        public static void Navigation(NavigationKind kind)
        {
            Show(NavigationUi.NavPanel(kind));
        }

        public static void CoregameFooter(CoreFooter footer, ICoreEngine engine)
        {
            Show(footer.GetPane(engine));
        }

        public static void PvpFooter(PvpFooter footer)
        {
            Show(footer.GetPane());
        }

        private static void Show(IObj footer)
        {
            _footer?.Destroy();
            _footer = footer;
            UiRoot.Add(footer);
        }
    }
}
