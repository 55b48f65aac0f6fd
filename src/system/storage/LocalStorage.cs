using System.Collections.Generic;
using ui.x.prop;
using utils.lang;

namespace system.storage {
    /// <summary>
    /// Settings and small records the client keeps on the device for the run: the language, the
    /// user, the teams, and what the player has already seen. Lists and dictionaries are handed
    /// out as they are kept; callers change them and assign them back to save the change.
    /// </summary>
    public static class LocalStorage {
        public static readonly AVar<string> Language = new AVar<string>("en");

        /// <summary>
        /// Whether music and sounds play.
        /// </summary>
        public static readonly AVar<bool> Music = new AVar<bool>(true);
        public static readonly AVar<bool> Sound = new AVar<bool>(true);

        /// <summary>
        /// The device's user, as the server knows it; a number in text.
        /// </summary>
        public static string UserId = "1";

        /// <summary>
        /// Hero type ids of the main team.
        /// </summary>
        public static readonly AVar<List<int>> Team = new AVar<List<int>>(new List<int>());

        /// <summary>
        /// Hero type ids of the last raid team; [-1] until one is picked, which means the main team.
        /// </summary>
        public static List<int> RaidTeam { get; set; } = new List<int> {-1};

        /// <summary>
        /// Split id to the group last sent to analytics.
        /// </summary>
        public static Dictionary<int, int> LastSplits { get; } = new Dictionary<int, int>();

        /// <summary>
        /// Scenario ids of the tutorials that ran.
        /// </summary>
        public static List<int> LocalTutorial { get; set; } = new List<int>();

        /// <summary>
        /// Quest type ids the player has opened once.
        /// </summary>
        public static List<int> NotNewQuests { get; set; } = new List<int>();

        /// <summary>
        /// Promo type id to (day, times shown that day).
        /// </summary>
        public static Dictionary<int, Pair<int, int>> PromoShow { get; set; } = new Dictionary<int, Pair<int, int>>();

        /// <summary>
        /// Journal entries reached: (journal id, in-game date).
        /// </summary>
        public static List<Pair<int, string>> Journal { get; set; } = new List<Pair<int, string>>();
    }
}
