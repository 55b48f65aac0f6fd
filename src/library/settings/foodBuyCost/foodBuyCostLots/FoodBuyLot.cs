/*
 * Parses one food lot: FoodAmount from the "foodAmount" key, and a Cost list with one CostItem for
 * each element of the "cost" array. A lot whose cost array has two elements yields Cost.Count ==
 * 2.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.foodBuyCost.foodBuyCostLots
{
    public class FoodBuyLot
    {
        public readonly int FoodAmount;
        public readonly List<CostItem> Cost;
        public FoodBuyLot(JSONNode config) {
            FoodAmount = config["foodAmount"].AsInt;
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
