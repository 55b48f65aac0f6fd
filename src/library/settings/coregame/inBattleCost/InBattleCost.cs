/*
 * Holds two cost lists, X1 and X10, read from the "x1" and "x10" arrays of the same config node.
 * Each element becomes a CostItem in JSON order. The two lists are parsed independently, so they
 * can differ in length and contents.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.coregame.inBattleCost
{
    public class InBattleCost
    {
        public readonly List<CostItem> X1;
        public readonly List<CostItem> X10;
        public InBattleCost(JSONNode config) {
            X1 = new List<CostItem>();
            JSONArray x1Array = config["x1"].AsArray;
            foreach (JSONNode x1Item in x1Array)
            {
                CostItem parser_x1 = new CostItem(x1Item);
                if (parser_x1 != null) {
                    X1.Add(parser_x1);
                }
            }
            X10 = new List<CostItem>();
            JSONArray x10Array = config["x10"].AsArray;
            foreach (JSONNode x10Item in x10Array)
            {
                CostItem parser_x10 = new CostItem(x10Item);
                if (parser_x10 != null) {
                    X10.Add(parser_x10);
                }
            }
        }
    }
}
