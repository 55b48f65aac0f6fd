using System;
using ads;
using ui.rpc;
using utils.SimpleJSON;

namespace state.video
{
    /// <summary>
    /// Plays a rewarded video. For a server-paid place the server is told it was watched and pays
    /// the reward; a local one (the in-battle speed-up) only tells the caller.
    /// </summary>
    public class RewardVideoState
    {
        public void WatchVideo(string place, string attemptId, Action<bool> done)
        {
            RewardedVideo.Show(place, watched =>
            {
                if (!watched)
                {
                    done(false);
                    return;
                }

                Rpc.SpinnerQuery("videoRewardFarm", new JSONObject {{"place", place}, {"attemptId", attemptId}}, _ => done(true));
            });
        }

        public void WatchVideoLocal(Action<bool> done)
        {
            RewardedVideo.Show("coregame", done);
        }
    }
}
