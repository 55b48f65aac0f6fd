/*
 * Reads one collection level from JSON: its level number and a nested requirements node, then the
 * cost and bonusList arrays, with each element parsed into a CostItem or CollectionBonus and kept
 * in array order.
 */
using System.Collections.Generic;
using library.item.libraryItem.collectionLevels.collectionLevelsBonusList;
using library.requirements;
using library.root;
using utils.SimpleJSON;

namespace library.item.libraryItem.collectionLevels
{
    /// <summary>
    /// One collection level: what reaching it needs and costs, and the bonuses it grants.
    /// </summary>
    public class CollectionLevel
    {
        public readonly int Level;
        public readonly Requirements Requirements;
        public readonly List<CostItem> Cost;
        public readonly List<CollectionBonus> BonusList;
        public CollectionLevel(JSONNode config) {
            // Level comes from the entry itself, not from its position in the levels array.
            Level = config["level"].AsInt;
            Requirements = new Requirements(config["requirements"]);
            Cost = new List<CostItem>();
            JSONArray costArray = config["cost"].AsArray;
            foreach (JSONNode costItem in costArray)
            {
                CostItem parser_cost = new CostItem(costItem);
                if (parser_cost != null) {
                    Cost.Add(parser_cost);
                }
            }
            // An empty bonusList array leaves an empty list, never null.
            BonusList = new List<CollectionBonus>();
            JSONArray bonusListArray = config["bonusList"].AsArray;
            foreach (JSONNode bonusListItem in bonusListArray)
            {
                CollectionBonus parser_bonusList = new CollectionBonus(bonusListItem);
                if (parser_bonusList != null) {
                    BonusList.Add(parser_bonusList);
                }
            }
        }
    }
}
