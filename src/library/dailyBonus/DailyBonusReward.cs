using utils.SimpleJSON;

namespace library.dailyBonus
{
    /// <summary>
    /// A daily bonus reward. The client reads no field of it.
    /// </summary>
    public class DailyBonusReward
    {
        public DailyBonusReward(JSONNode config) {
        }
    }
}
