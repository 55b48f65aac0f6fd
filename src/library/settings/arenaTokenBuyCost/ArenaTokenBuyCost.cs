/*
 * Parses the arena token purchase table. Each element of the "lots" array becomes a TokenBuyLot,
 * so each lot pairs a token amount with its own cost list. Lots keep the JSON order.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
using library.settings.arenaTokenBuyCost.arenaTokenBuyCostLots;

namespace library.settings.arenaTokenBuyCost
{
    public class ArenaTokenBuyCost
    {
        public readonly List<TokenBuyLot> Lots;
        public ArenaTokenBuyCost(JSONNode config) {
            Lots = new List<TokenBuyLot>();
            JSONArray lotsArray = config["lots"].AsArray;
            foreach (JSONNode lotsItem in lotsArray)
            {
                TokenBuyLot parser_lots = new TokenBuyLot(lotsItem);
                if (parser_lots != null) {
                    Lots.Add(parser_lots);
                }
            }
        }
    }
}
