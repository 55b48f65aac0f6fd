namespace coregame.model.tile
{
    /// <summary>
    /// Sea is open water; Wall and Fix block movement and shots, and blasts can clear them (traps
    /// clear Wall, barrels clear Fix).
    /// </summary>
    public enum TerrainType
    {
        Sea,
        Wall,
        Fix
    }
}
