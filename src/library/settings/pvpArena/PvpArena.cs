/*
 * Parses the PvP arena settings: the battle move count, frame strings for defender and attacker,
 * and a PvP cost list. It also parses win and lose rewards, the arena shop and a table of top
 * award rows. Scalars and strings are read directly. The two rewards and the shop are built from
 * nested objects, while PvpCost and TopAward are filled from arrays in JSON order.
 */
using library.reward;
using library.root;
using library.settings.pvpArena.pvpArenaTopAward;
using library.settings.pvpArena.shop;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.pvpArena
{
    public class PvpArena
    {
        public readonly int BattleMoves;
        public readonly string DefenderFrame;
        public readonly string AttackerFrame;
        public readonly List<CostItem> PvpCost;
        public readonly Reward WinAward;
        public readonly ArenaShop Shop;
        public readonly Reward LoseAward;
        public readonly List<TopAwardRow> TopAward;
        public PvpArena(JSONNode config) {
            BattleMoves = config["battleMoves"].AsInt;
            DefenderFrame = config["defenderFrame"].Value;
            AttackerFrame = config["attackerFrame"].Value;
            PvpCost = new List<CostItem>();
            JSONArray pvpCostArray = config["pvpCost"].AsArray;
            foreach (JSONNode pvpCostItem in pvpCostArray)
            {
                CostItem parser_pvpCost = new CostItem(pvpCostItem);
                if (parser_pvpCost != null) {
                    PvpCost.Add(parser_pvpCost);
                }
            }
            // WinAward and LoseAward are both Reward objects, parsed from the separate "winAward"
            // and "loseAward" nodes.
            WinAward = new Reward(config["winAward"]);
            Shop = new ArenaShop(config["shop"]);
            LoseAward = new Reward(config["loseAward"]);
            TopAward = new List<TopAwardRow>();
            JSONArray topAwardArray = config["topAward"].AsArray;
            foreach (JSONNode topAwardItem in topAwardArray)
            {
                TopAwardRow parser_topAward = new TopAwardRow(topAwardItem);
                if (parser_topAward != null) {
                    TopAward.Add(parser_topAward);
                }
            }
        }
    }
}
