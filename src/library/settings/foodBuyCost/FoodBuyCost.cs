/*
 * Parses the food purchase table. Each element of the "lots" array becomes a FoodBuyLot holding a
 * food amount and its own cost list, and lots keep the JSON order.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
using library.settings.foodBuyCost.foodBuyCostLots;

namespace library.settings.foodBuyCost
{
    public class FoodBuyCost
    {
        public readonly List<FoodBuyLot> Lots;
        public FoodBuyCost(JSONNode config) {
            Lots = new List<FoodBuyLot>();
            JSONArray lotsArray = config["lots"].AsArray;
            foreach (JSONNode lotsItem in lotsArray)
            {
                FoodBuyLot parser_lots = new FoodBuyLot(lotsItem);
                if (parser_lots != null) {
                    Lots.Add(parser_lots);
                }
            }
        }
    }
}
