using System.Collections.Generic;
using utils.SimpleJSON;
using library.settings.arenaTokenBuyCost.arenaTokenBuyCostLots;

namespace library.settings.raidTokenBuyCost
{
    /// <summary>
    /// List of purchasable raid token lots, of the arena token lots' shape. An absent "lots" key
    /// gives an empty list, not null.
    /// </summary>
    public class RaidTokenBuyCost
    {
        public readonly List<TokenBuyLot> Lots;
        public RaidTokenBuyCost(JSONNode config) {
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
