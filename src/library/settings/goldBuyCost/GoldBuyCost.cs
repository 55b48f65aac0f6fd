/*
 * Parses the gold purchase table. Each element of the "lots" array becomes a GoldBuyLot holding a
 * gold amount and its own cost list, and lots keep the JSON order.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
using library.settings.goldBuyCost.goldBuyCostLots;

namespace library.settings.goldBuyCost
{
    public class GoldBuyCost
    {
        public readonly List<GoldBuyLot> Lots;
        public GoldBuyCost(JSONNode config) {
            Lots = new List<GoldBuyLot>();
            JSONArray lotsArray = config["lots"].AsArray;
            foreach (JSONNode lotsItem in lotsArray)
            {
                GoldBuyLot parser_lots = new GoldBuyLot(lotsItem);
                if (parser_lots != null) {
                    Lots.Add(parser_lots);
                }
            }
        }
    }
}
