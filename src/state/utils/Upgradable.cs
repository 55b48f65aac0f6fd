using System;
using System.Collections.Generic;
using System.Linq;
using library.requirements;
using library.root;
using state.checker;
using ui.x.prop;

namespace state.utils
{
    /// <summary>
    /// Level data of something that levels up: whether it is at its top level, whether the next
    /// level's requirements fail, and whether the next level can be bought now.
    /// </summary>
    public class Upgradable<T>
    {
        public readonly int MaxLevel;
        public readonly Prop<bool> IsMaxLevel;
        public readonly Prop<bool> IsNextLevelRejected;
        public readonly Prop<bool> CanUpgrade;

        /// <summary>
        /// Without requirements a level is never rejected; without costs it is free.
        /// </summary>
        public Upgradable(List<T> libItem, Func<T, int> getLevelFunc, Prop<int> currentLevel,
            Func<T, Requirements> getRequirementsFunc = null, Func<T, List<CostItem>> getUpgradeCostFunc = null)
        {
            MaxLevel = libItem.Max(getLevelFunc);
            IsMaxLevel = currentLevel.Map(l => l >= MaxLevel);
            var levels = libItem.ToDictionary(getLevelFunc);
            var reqOk = levels.ToDictionary(e => e.Key, e => getRequirementsFunc == null || getRequirementsFunc(e.Value) == null
                ? new AVar<bool>(true)
                : ReqChecker.CheckOkProp(getRequirementsFunc(e.Value)));
            var costOk = levels.ToDictionary(e => e.Key, e => getUpgradeCostFunc == null || getUpgradeCostFunc(e.Value) == null
                ? new AVar<bool>(true)
                : Affordable(getUpgradeCostFunc(e.Value)));
            // A missing next level counts as met, so only IsMaxLevel stops an upgrade there.
            IsNextLevelRejected = AFunc<bool>.Of(currentLevel, AList<bool>.Of(reqOk.Values.ToList()),
                (l, _) => reqOk.ContainsKey(l + 1) && !reqOk[l + 1].Get());
            CanUpgrade = AFunc<bool>.Of(IsMaxLevel, IsNextLevelRejected, AList<bool>.Of(costOk.Values.ToList()),
                (max, rejected, _) => !max && !rejected && costOk[currentLevel.Get() + 1].Get());
        }

        private static Prop<bool> Affordable(List<CostItem> cost)
        {
            return AList<bool>.Of(cost.Select(c => GameState.OfTypeId(c.TypeId).NumValue.Map(v => v >= c.Amount)).ToList())
                .Map(oks => oks.All(ok => ok));
        }
    }
}
