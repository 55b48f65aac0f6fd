// Stand-in for the social network's sharing (a plain stand-in, not rebuilt): a share is written to
// the console; nothing is posted.
using System;

namespace system.fb
{
    public static class Share
    {
        public static readonly Posts Posting = new Posts();

        public static void CommonShare(string source)
        {
            Post("common", source);
        }

        private static void Post(string kind, string source)
        {
            Console.WriteLine("[share] " + kind + " " + source);
        }

        public class Posts
        {
            public void TeamLevel(string source) => Post("teamLevel", source);
            public void QuestComplete(string source) => Post("questComplete", source);
            public void HeroLevel(string source) => Post("heroLevel", source);
            public void MissionWin(string source) => Post("missionWin", source);
        }
    }
}
