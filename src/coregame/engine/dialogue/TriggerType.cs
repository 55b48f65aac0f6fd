namespace coregame.engine.dialogue
{
    /// <summary>
    /// When a monster's speech bubble shows: on coming into view, at low health, or when the hero
    /// steps on a tile.
    /// </summary>
    public enum TriggerType
    {
        Show,
        Health,
        Tile
    }
}
