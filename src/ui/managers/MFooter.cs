using ui.layout;

namespace ui.managers
{
    /// <summary>
    /// The bar at the bottom of the screen: the navigation, or a battle's skills.
    /// </summary>
    public static class MFooter
    {
        public static void Navigation(NavigationKind kind)
        {
        }
    }
}
