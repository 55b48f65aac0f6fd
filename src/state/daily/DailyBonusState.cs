using System.Collections.Generic;
using System.Linq;
using api.R;
using library.dailyBonus;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.daily
{
    /// <summary>
    /// The daily login bonus: the day of the series, its reward, and whether it can be taken now.
    /// </summary>
    public class DailyBonusState
    {
        public static List<DailyBonusPeriod> DailyBonus;
        public static List<DailyBonusReward> DailyBonusReward;

        public readonly AVar<int> Day = new AVar<int>(0);
        public readonly AVar<List<RewardItem>> Reward = new AVar<List<RewardItem>>(new List<RewardItem>());
        public readonly AVar<bool> CanFarm = new AVar<bool>(false);

        public void Update(JSONNode config)
        {
            Day.Set(config["day"].AsInt);
            Reward.Set(config["reward"].AsArray.Children.Select(r => new RewardItem(r)).ToList());
            CanFarm.Set(config["canFarm"].AsBool);
        }
    }
}
