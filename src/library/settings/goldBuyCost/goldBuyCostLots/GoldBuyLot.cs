/*
 * Parses one gold lot: GoldAmount from the "goldAmount" key, and a Cost list with one CostItem for
 * each element of the "cost" array. A lot whose cost array has two elements yields Cost.Count ==
 * 2.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.goldBuyCost.goldBuyCostLots
{
    public class GoldBuyLot
    {
        public readonly int GoldAmount;
        public readonly List<CostItem> Cost;
        public GoldBuyLot(JSONNode config) {
            GoldAmount = config["goldAmount"].AsInt;
            Cost = new List<CostItem>();
            JSONArray costArray = config["cost"].AsArray;
            foreach (JSONNode costItem in costArray)
            {
                CostItem parser_cost = new CostItem(costItem);
                if (parser_cost != null) {
                    Cost.Add(parser_cost);
                }
            }
        }
    }
}
