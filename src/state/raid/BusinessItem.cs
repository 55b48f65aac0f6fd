/*
 * Holds the reactive state of one stage business. UpdateFromJson sets the level and the next
 * refill timestamp from server data. Derived props compute current and next income, next upgrade
 * cost, seconds until the next farm, and whether farming or upgrading is possible, and Marker
 * combines the last two. Farm and Upgrade send requests with empty callbacks, so Level and the
 * refill timestamp change only through later UpdateFromJson calls.
 */
using System.Collections.Generic;
using System.Linq;
using api.R;
using library.root;
using library.root.stageBusinessLevels;
using state.checker;
using state.reject;
using state.utils;
using system.localization;
using ui;
using ui.managers;
using ui.rpc;
using ui.scene;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.raid {
    public class BusinessItem {
        public readonly int Id;
        public readonly StageBusinessData LibItem;
        public Upgradable<StageBusinessLevels> LevelsInfo;
        public int MaxLevel;
        private AVar<int> _refillTs = new AVar<int>(0);

        public readonly AVar<int> Level = new AVar<int>(0);

        public readonly Prop<bool> ShowFarmArea;
        public readonly Prop<bool> ShowUpgradeArea;

        public readonly Prop<int> CurLevelIncome;
        public readonly Prop<int> NextLevelIncome;
        public Prop<List<CostItem>> NextLevelCost;
        public Prop<int> TimeToNext;
        public Prop<bool> CanFarm;
        public Prop<bool> CanUpgrade;
        public Prop<bool> Marker;
        
        public BusinessItem(StageBusinessData stageBusinessData) {
            Id = stageBusinessData.Id;
            LibItem = stageBusinessData;

            LevelsInfo = new Upgradable<StageBusinessLevels>(
                libItem: LibItem.Levels,
                getLevelFunc: lvl => lvl.Level,
                currentLevel: Level,
                getUpgradeCostFunc: lvl => lvl.UpgradeCost
            );

            // Copied once at construction and not updated afterwards.
            MaxLevel = LevelsInfo.MaxLevel;

            // The farm area appears only from level 1 upward.
            ShowFarmArea = Level.Map(l => l > 0);

            ShowUpgradeArea = LevelsInfo.IsMaxLevel.Not();
            // Sums GoldAmount over the level rows that match the current level. If no row matches,
            // the result is 0, and duplicate rows for one level add together.
            CurLevelIncome = Level.Map(
                l => stageBusinessData.Levels
                    .Where(ll => ll.Level == l)
                    .Select(ll => ll.GoldAmount)
                    .Sum()
            );

            NextLevelIncome = Level.Map(
                l => stageBusinessData.Levels
                    .Where(ll => ll.Level == l + 1)
                    .Select(ll => ll.GoldAmount)
                    .Sum()
            );

            // Past the highest defined level, the cost is an empty list rather than null.
            NextLevelCost = Level.Map(l => {
                var v = stageBusinessData.Levels.FirstOrDefault(ll => ll.Level == l + 1);
                return v == null ? new List<CostItem>() : v.UpgradeCost;
            });

            // Seconds until refill. For example, a refill at 1000 with the clock at 990 gives 10.
            // CanFarm needs a strictly negative value, so farming opens one second after the
            // timestamp, and it does not check Level.
            TimeToNext = AFunc<int>.Of(Ticker.ServerClock, _refillTs, (c, r) => r - c);
            CanFarm = TimeToNext.Map(v => v < 0);
            CanUpgrade = LevelsInfo.CanUpgrade;
            Marker = AFunc<bool>.Of(CanFarm, CanUpgrade, (a, b) => a || b);
        }

        public void UpdateFromJson(JSONNode config) {
            Level.Set(config["level"].AsInt);
            _refillTs.Set(config["availableTimestamp"].AsInt);
        }

        public void Farm() {
            Rpc.SpinnerQuery("businessFarm", new JSONObject {{"id", Id}}, n => { });
        }

        public void Upgrade() {
            Rpc.SpinnerQuery("businessUpgrade", new JSONObject {{"id", Id}}, n => { });
        }

        public bool IsUnlocked() {
            // The business counts as unlocked only when the game-state value for its unlock
            // mission id is exactly 1.
            return GameState.OfTypeId(LibItem.UnlockMissionId).NumValue.Get() == 1;
        }

        /// <summary>
        /// Converts the next-level cost into a checker value, picks its main reject entry and opens
        /// the where-to-get window for it.
        /// </summary>
        public void WhereToFind() {
            MWindow.WhereToGet(
                RejectEntry.GetMainReject(CostChecker.AsValue(NextLevelCost.Get()))
            );
        }
    }
}
