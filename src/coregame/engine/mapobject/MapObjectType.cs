/*
 * Kinds of map objects; CQuery filters by these, and PvP queries keep only Fighter.
 */
namespace coregame.engine.mapobject
{
    public enum MapObjectType
    {
        Hero,
        Monster,
        Boss,
        SnakeHead,
        SnakeTail,
        Npc,
        Chest,
        Teleport,
        Trap,
        Potion,
        MissionItem,
        Fountain,
        Barrel,
        Net,
        LightningSpot,
        Box,
        Collectable,
        Fighter
    }
}
