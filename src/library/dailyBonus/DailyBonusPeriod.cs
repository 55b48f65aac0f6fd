using utils.SimpleJSON;

namespace library.dailyBonus
{
    /// <summary>
    /// A daily bonus period. The client reads no field of it.
    /// </summary>
    public class DailyBonusPeriod
    {
        public DailyBonusPeriod(JSONNode config) {
        }
    }
}
