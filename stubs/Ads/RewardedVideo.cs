// Stand-in for the video-ad network that plays rewarded videos (an ad service, not rebuilt): no
// video is ever ready and none is watched.
using System;

namespace ads
{
    public static class RewardedVideo
    {
        public static bool IsReady()
        {
            return false;
        }

        /// <summary>
        /// Plays a video; the callback hears whether it was watched to the end.
        /// </summary>
        public static void Show(string placement, Action<bool> finished)
        {
            Console.WriteLine("[ads] video " + placement + " not watched");
            finished(false);
        }
    }
}
