/*
 * Static shortcuts to the player's main resource items. Nothing is cached here: every read calls
 * GameState.OfTypeId again with a fixed PermanentId.
 */
using state.items;

namespace state.utils
{
    /// <summary>
    /// The player's main resources by their fixed ids (PermanentId).
    /// </summary>
    public static class Pm
    {
        public static Item Ruby => GameState.OfTypeId(PermanentId.IdGem);
        public static Item Gold => GameState.OfTypeId(PermanentId.IdGold);
        /// <summary>
        /// The player level is held as an Item; PlayerLevelsInfo reads its NumValue to spot a level
        /// rise.
        /// </summary>
        public static Item Level => GameState.OfTypeId(PermanentId.IdPlayerLevel);
        public static Item Food => GameState.OfTypeId(PermanentId.IdFood);
        public static Item ArenaToken => GameState.OfTypeId(PermanentId.IdArenaToken);
        public static Item ArenaCoin => GameState.OfTypeId(PermanentId.IdArenaCoin);
        public static Item RaidToken => GameState.OfTypeId(PermanentId.IdRaidToken);
    }
}
