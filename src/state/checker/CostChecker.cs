using System.Collections.Generic;
using System.Linq;
using library.root;
using state.reject;

namespace state.checker
{
    public static class CostChecker
    {
        /// <summary>
        /// One entry per cost line, rejected when the player has less of it than it costs.
        /// </summary>
        public static List<RejectEntry> AsValue(List<CostItem> cost)
        {
            return cost.Select(c => new RejectEntry(GameState.OfTypeId(c.TypeId), c.Amount)).ToList();
        }
    }
}
