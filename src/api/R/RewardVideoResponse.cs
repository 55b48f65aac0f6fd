using utils.SimpleJSON;

namespace api.R
{
    /// <summary>
    /// The "videoReward" state object: how many rewarded videos are left today, per place.
    /// </summary>
    public class RewardVideoResponse
    {
        public readonly int Coregame;
        public readonly int MissionBonus;

        public RewardVideoResponse(JSONNode config)
        {
            Coregame = config["coregame"].AsInt;
            MissionBonus = config["missionBonus"].AsInt;
        }
    }
}
