namespace coregame.engine.mapobject
{
    /// <summary>
    /// Sides of a battle, kept as ints because MapDb has one storage per side (1 and 2) and 0
    /// means none. In PvP the fighters' teams 1 and 2 use the same storages.
    /// </summary>
    public static class Team
    {
        public const int Hero = 1;
        public const int Enemy = 2;
    }
}
