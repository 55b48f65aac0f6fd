namespace coregame.engine.clinq
{
    /// <summary>
    /// Query shapes: one tile, the disc of a radius, the square of a radius, and the disc that
    /// napalm reaches from its centre.
    /// </summary>
    public static class MapObjectSearch
    {
        public const int S_OBJECT = 0;
        public const int S_ROUND = 1;
        public const int S_SQUARE = 2;
        public const int S_NAPALM = 3;
    }
}
