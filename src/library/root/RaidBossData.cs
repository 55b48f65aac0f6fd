/*
 * Describes one raid boss entry parsed from a config node. It holds scalar identifiers, placement
 * and size, and hit points. It also holds four nested lists: map tiles, place-based rewards,
 * might-by-HP rows and attack rewards. Scalars are read with AsInt, and each array element is
 * converted by its element type's own constructor in JSON order. AssetData is built from a single
 * nested object, and all fields are readonly, so the instance is fixed after construction.
 */
using System.Collections.Generic;
using UnityEngine;
using library.item;
using utils.SimpleJSON;
using library.root.raidBossTiles;
using library.root.assetData;
using library.root.raidBossRewardsByPlace;
using library.root.raidBossAvailabilityData;
using library.simpleReward;

namespace library.root
{
    /// <summary>
    /// LibRoot creates one instance for each element of its "raidBoss" array.
    /// </summary>
    public class RaidBossData
    {
        public readonly int TypeId;
        public readonly int Level;
        /// <summary>
        /// X, Y, Width and Height are stored exactly as read; the constructor does not relate them
        /// to the Tiles entries, which carry their own X and Y.
        /// </summary>
        public readonly int X;
        public readonly int Y;
        public readonly int Width;
        public readonly int Height;
        public readonly RaidAssetData AssetData;
        public readonly List<RaidMapTile> Tiles;
        public readonly int StageId;
        public readonly int UnlockMissionId;
        /// <summary>
        /// Each row carries a Min and Max pair plus its own reward list; rows are not sorted here
        /// and appear in JSON order.
        /// </summary>
        public readonly List<RaidRewardByPlace> RewardsByPlace;
        public readonly int HitPoints;
        public readonly int PowerUpResourceId;
        /// <summary>
        /// Rows pairing a Might value with an HpPercent value, kept in the order of the
        /// "availabilityData" array.
        /// </summary>
        public readonly List<AvailableMightByHp> AvailabilityData;
        public readonly List<SimpleReward> AttackReward;
        public RaidBossData(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            Level = config["level"].AsInt;
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
            Width = config["width"].AsInt;
            Height = config["height"].AsInt;
            // AssetData comes from the single "assetData" object rather than an array.
            AssetData = new RaidAssetData(config["assetData"]);
            Tiles = new List<RaidMapTile>();
            JSONArray tilesArray = config["tiles"].AsArray;
            foreach (JSONNode tilesItem in tilesArray)
            {
                RaidMapTile parser_tiles = new RaidMapTile(tilesItem);
                if (parser_tiles != null) {
                    Tiles.Add(parser_tiles);
                }
            }
            StageId = config["stageId"].AsInt; 
            UnlockMissionId = config["unlockMissionId"].AsInt;
            RewardsByPlace = new List<RaidRewardByPlace>();
            JSONArray rewardsByPlaceArray = config["rewardsByPlace"].AsArray;
            foreach (JSONNode rewardsByPlaceItem in rewardsByPlaceArray)
            {
                RaidRewardByPlace parser_rewardsByPlace = new RaidRewardByPlace(rewardsByPlaceItem);
                if (parser_rewardsByPlace != null) {
                    RewardsByPlace.Add(parser_rewardsByPlace);
                }
            }
            HitPoints = config["hitPoints"].AsInt;
            PowerUpResourceId = config["powerUpResourceId"].AsInt;
            AvailabilityData = new List<AvailableMightByHp>();
            JSONArray availabilityDataArray = config["availabilityData"].AsArray;
            foreach (JSONNode availabilityDataItem in availabilityDataArray)
            {
                AvailableMightByHp parser_availabilityData = new AvailableMightByHp(availabilityDataItem);
                if (parser_availabilityData != null) {
                    AvailabilityData.Add(parser_availabilityData);
                }
            }
            AttackReward = new List<SimpleReward>();
            JSONArray attackRewardArray = config["attackReward"].AsArray;
            foreach (JSONNode attackRewardItem in attackRewardArray)
            {
                SimpleReward parser_attackReward = new SimpleReward(attackRewardItem);
                if (parser_attackReward != null) {
                    AttackReward.Add(parser_attackReward);
                }
            }
        }
    }
}
