/*
 * Parses one level row of a stage business: the level number, a gold amount, and an upgrade cost
 * list made by passing each "upgradeCost" element to CostItem. StageBusiness and StageBusinessData
 * both fill their Levels lists with instances of this type.
 */
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.root.stageBusinessLevels
{
    public class StageBusinessLevels
    {
        public readonly int Level;
        public readonly int GoldAmount;
        public readonly List<CostItem> UpgradeCost;
        public StageBusinessLevels(JSONNode config) {
            Level = config["level"].AsInt;
            GoldAmount = config["goldAmount"].AsInt;
            UpgradeCost = new List<CostItem>();
            JSONArray upgradeCostArray = config["upgradeCost"].AsArray;
            foreach (JSONNode upgradeCostItem in upgradeCostArray)
            {
                CostItem parser_upgradeCost = new CostItem(upgradeCostItem);
                if (parser_upgradeCost != null) {
                    UpgradeCost.Add(parser_upgradeCost);
                }
            }
        }
    }
}
