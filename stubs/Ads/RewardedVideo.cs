// Stand-in for the video-ad network that plays rewarded videos (an ad service, not rebuilt): no
// video is ever ready and none is watched. Only a test's own call to SetWatched changes that.
using System;

namespace ads
{
    public static class RewardedVideo
    {
        private static bool _watched;

        public static bool IsReady()
        {
            return _watched;
        }

        /// <summary>
        /// Plays a video; the callback hears whether it was watched to the end.
        /// </summary>
        public static void Show(string placement, Action<bool> finished)
        {
            Console.WriteLine("[ads] video " + placement + (_watched ? " watched" : " not watched"));
            finished(_watched);
        }

        /// <summary>
        /// Not part of an ad network: a test makes every video ready and watched.
        /// </summary>
        public static void SetWatched(bool watched)
        {
            _watched = watched;
        }
    }
}
