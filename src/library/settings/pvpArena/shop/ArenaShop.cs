/*
 * Parses the arena shop: a refresh cost list of CostItem entries and a list of ArenaShopLot
 * entries, both filled from their arrays in JSON order. PvpArena builds one instance from its
 * "shop" node.
 */
using library.root;
using library.settings.pvpArena.shop.shopLots;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.pvpArena.shop
{
    public class ArenaShop
    {
        public readonly List<CostItem> RefreshCost;
        public readonly List<ArenaShopLot> Lots;
        public ArenaShop(JSONNode config) {
            RefreshCost = new List<CostItem>();
            JSONArray refreshCostArray = config["refreshCost"].AsArray;
            foreach (JSONNode refreshCostItem in refreshCostArray)
            {
                CostItem parser_refreshCost = new CostItem(refreshCostItem);
                if (parser_refreshCost != null) {
                    RefreshCost.Add(parser_refreshCost);
                }
            }
            // Lots are not sorted here; each ArenaShopLot carries its own Order value, so list
            // position follows the JSON array only.
            Lots = new List<ArenaShopLot>();
            JSONArray lotsArray = config["lots"].AsArray;
            foreach (JSONNode lotsItem in lotsArray)
            {
                ArenaShopLot parser_lots = new ArenaShopLot(lotsItem);
                if (parser_lots != null) {
                    Lots.Add(parser_lots);
                }
            }
        }
    }
}
