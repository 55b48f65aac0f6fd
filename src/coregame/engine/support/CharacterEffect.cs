namespace coregame.engine.support
{
    /// <summary>
    /// The one state a character shows on the map, in priority order after None.
    /// </summary>
    public enum CharacterEffect
    {
        None,
        FromArmor,
        FromPoison,
        FromGreenFire,
        FromStun
    }
}
