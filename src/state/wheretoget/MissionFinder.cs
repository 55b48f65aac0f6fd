using System.Collections.Generic;
using System.Linq;
using state.items;

namespace state.wheretoget
{
    public static class MissionFinder
    {
        /// <summary>
        /// The missions whose rewards can give the item, first those the player can play now.
        /// </summary>
        public static List<Item> WhereToFind(int typeId)
        {
            return GameState.ListAll<SMission>()
                .Where(m => m.LibItem.Rewards.Any(r => r.TypeId == typeId))
                .OrderBy(m => m.IsAvailable() && m.IsStageAvailable() ? 0 : 1)
                .Cast<Item>()
                .ToList();
        }
    }
}
