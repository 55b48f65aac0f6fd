/*
 * Owns every raid boss item built from the library and forwards websocket raid events and state
 * updates to the matching item. The constructor subscribes to the killed, expired and attacked
 * events. Each handler looks up the boss by bossId and silently ignores ids not in the table, so
 * events reach items only after InitFromLib has filled it. InitFromLib also publishes the
 * library's power-up cost into the static RaidItem.PowerUpCost.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using library.root;
using library.simpleReward;
using state.@base;
using state.utils;
using ui.x.prop;
using utils.lang;
using utils.SimpleJSON;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace state.raid
{
    public class RaidState : BaseState
    {
        private readonly Dictionary<int, RaidItem> _items = new Dictionary<int, RaidItem>();

        public RaidState(GsDispatcher dispatcher) : base(0, null)
        {
            dispatcher.OnWs("raidBoss.killed", node =>
            {
                var bossId = node["bossId"].AsInt;
                if (_items.ContainsKey(bossId))
                {
                    _items[bossId].SetKilled(node);
                }
            });
            dispatcher.OnWs("raidBoss.expired", node =>
            {
                var bossId = node["bossId"].AsInt;
                if (_items.ContainsKey(bossId))
                {
                    _items[bossId].SetExpired(node);
                }
            });
            dispatcher.OnWs("raidBoss.attacked", node =>
            {
                var bossId = node["bossId"].AsInt;
                if (_items.ContainsKey(bossId))
                {
                    // Attack notices are applied as full updates, so they overwrite hit points,
                    // leaderboard and room id.
                    _items[bossId].UpdateFromJson(node);
                }
            });
        }

        protected override void InitFromLib(LibRoot root)
        {
            foreach (var b in root.RaidBoss)
            {
                var item = new RaidItem(b);
                _items[item.Id] = item;
            }

            // This value is static, so every raid item shares it and the last InitFromLib call
            // sets it.
            RaidItem.PowerUpCost = root.Settings.RaidBossConfig.RaidBossPowerUpCost;
        }

        protected override void UpdateInternal(JSONNode config)
        {
            foreach (var entry in config.AsArray)
            {
                var bossId = entry["bossId"].AsInt;
                // Unknown boss ids are logged and skipped, not created.
                var item = _items.GetOrNull(bossId);
                if (item == null)
                {
                    Debug.LogWarning("Raid " + bossId + " not found in lib");
                    continue;
                }
                item.UpdateFromJson(entry);
            }
        }

        [CanBeNull]
        public RaidItem GetForStage(int stageId)
        {
            return _items.Values.FirstOrDefault(s => s.LibItem.StageId == stageId);
        }

        [CanBeNull]
        public RaidItem GetForRes(int typeId)
        {
            // Looks only at the rewards in RewardsByPlace[0]. Returns the first boss whose rewards
            // contain the type id, or null if none do.
            return _items.Values.FirstOrDefault(item => item.LibItem.RewardsByPlace[0].Rewards.Any(r => r.TypeId == typeId));
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for unknown ids, unlike the
        /// null-returning lookups above.
        /// </summary>
        public RaidItem this[int bossId] => _items[bossId];
    }
}
