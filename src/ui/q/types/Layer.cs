namespace ui.q.types
{
    /// <summary>
    /// Absolute depths (above 100) of screen layers: the map menu, and its buttons drawn over it.
    /// </summary>
    public static class Layer
    {
        public const int Menu = 1000;
        public const int MenuHigh = 1100;
    }
}
