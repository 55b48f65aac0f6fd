/*
 * Parses one arena token lot: its TokenAmount and a Cost list of library.root.CostItem built from
 * the "cost" array in JSON order. The fully qualified CostItem name is used because this file has
 * no using directive for library.root.
 */
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.arenaTokenBuyCost.arenaTokenBuyCostLots
{
    public class TokenBuyLot
    {
        public readonly int TokenAmount;
        public readonly List<library.root.CostItem> Cost;
        public TokenBuyLot(JSONNode config) {
            TokenAmount = config["tokenAmount"].AsInt;
            Cost = new List<library.root.CostItem>();
            JSONArray costArray = config["cost"].AsArray;
            foreach (JSONNode costItem in costArray)
            {
                library.root.CostItem parser_cost = new library.root.CostItem(costItem);
                if (parser_cost != null) {
                    Cost.Add(parser_cost);
                }
            }
        }
    }
}
