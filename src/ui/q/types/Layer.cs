namespace ui.q.types
{
    /// <summary>
    /// Absolute depths (above 100) of screen layers: the map menu, and its buttons drawn over it;
    /// both below the navigation's chat, mail and journal shortcuts (120).
    /// </summary>
    public static class Layer
    {
        public const int Menu = 101;
        public const int MenuHigh = 110;
    }
}
