using ads;
using api.R;
using ui.x.prop;

namespace state.video
{
    /// <summary>
    /// Rewarded videos: how many the server still pays for today, per place, and whether the ad
    /// network has one ready (CheckNow asks it).
    /// </summary>
    public static class Video
    {
        public static readonly AVar<int> AvailableCoregame = new AVar<int>(0);
        public static readonly AVar<int> AvailableMissionBonusVideoCount = new AVar<int>(0);
        private static readonly AVar<bool> Ready = new AVar<bool>(false);
        public static readonly Prop<bool> HasCoreGameVideo = AFunc<bool>.Of(AvailableCoregame, Ready, (n, r) => n > 0 && r);
        public static readonly Prop<bool> HasMissionBonusVideo = AFunc<bool>.Of(AvailableMissionBonusVideoCount, Ready, (n, r) => n > 0 && r);

        public static void CheckNow()
        {
            Ready.Set(RewardedVideo.IsReady());
        }

        public static void UpdateAvailableFarmCount(RewardVideoResponse response)
        {
            AvailableCoregame.Set(response.Coregame);
            AvailableMissionBonusVideoCount.Set(response.MissionBonus);
            CheckNow();
        }
    }
}
