using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ui.x.prop;
using UnityEngine;
using utils.lang;
using utils.SimpleJSON;

namespace system.storage {
    /// <summary>
    /// Settings and small records the client keeps on the device: the language, the user, the
    /// teams, and what the player has already seen. Lists and dictionaries are handed out as they
    /// are kept; callers change them and assign them back to save the change. The kept values are
    /// read from one file at first use and written to it whenever one is set.
    /// </summary>
    public static class LocalStorage {
        private static readonly string FilePath = Application.persistentDataPath + "/storage.json";
        private static string _written;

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

        private static List<int> _raidTeam = new List<int> {-1};
        private static List<int> _localTutorial = new List<int>();
        private static List<int> _notNewQuests = new List<int>();
        private static Dictionary<int, Pair<int, int>> _promoShow = new Dictionary<int, Pair<int, int>>();
        private static List<Pair<int, string>> _journal = new List<Pair<int, string>>();

        /// <summary>
        /// Hero type ids of the last raid team; [-1] until one is picked, which means the main team.
        /// </summary>
        public static List<int> RaidTeam { get => _raidTeam; set { _raidTeam = value; Write(); } }

        /// <summary>
        /// Split id to the group last sent to analytics.
        /// </summary>
        public static Dictionary<int, int> LastSplits { get; } = new Dictionary<int, int>();

        /// <summary>
        /// Scenario ids of the tutorials that ran.
        /// </summary>
        public static List<int> LocalTutorial { get => _localTutorial; set { _localTutorial = value; Write(); } }

        /// <summary>
        /// Quest type ids the player has opened once.
        /// </summary>
        public static List<int> NotNewQuests { get => _notNewQuests; set { _notNewQuests = value; Write(); } }

        /// <summary>
        /// Promo type id to (day, times shown that day).
        /// </summary>
        public static Dictionary<int, Pair<int, int>> PromoShow { get => _promoShow; set { _promoShow = value; Write(); } }

        /// <summary>
        /// Journal entries reached: (journal id, in-game date).
        /// </summary>
        public static List<Pair<int, string>> Journal { get => _journal; set { _journal = value; Write(); } }

        static LocalStorage() {
            if (File.Exists(FilePath)) {
                var kept = JSON.Parse(_written = File.ReadAllText(FilePath));
                Language.Set(kept["language"]);
                Music.Set(kept["music"]);
                Sound.Set(kept["sound"]);
                Team.Set(Ints(kept["team"]));
                _raidTeam = Ints(kept["raidTeam"]);
                _localTutorial = Ints(kept["tutorials"]);
                _notNewQuests = Ints(kept["questsSeen"]);
                foreach (var show in kept["promoShow"].AsArray)
                    _promoShow[show["typeId"]] = new Pair<int, int>(show["day"], show["times"]);
                foreach (var entry in kept["journal"].AsArray)
                    _journal.Add(new Pair<int, string>(entry["id"], entry["date"]));
            }

            Language.MapAction(_ => Write());
            Music.MapAction(_ => Write());
            Sound.MapAction(_ => Write());
            Team.MapAction(_ => Write());
        }

        private static List<int> Ints(JSONNode list) {
            return list.AsArray.Select(n => n.AsInt).ToList();
        }

        private static JSONArray JsonList<T>(IEnumerable<T> items, Func<T, JSONNode> node) {
            var array = new JSONArray();
            foreach (var item in items)
                array.Add(node(item));
            return array;
        }

        private static void Write() {
            var text = new JSONObject {
                {"language", Language.Get()},
                {"music", Music.Get()},
                {"sound", Sound.Get()},
                {"team", JsonList(Team.Get(), id => id)},
                {"raidTeam", JsonList(_raidTeam, id => id)},
                {"tutorials", JsonList(_localTutorial, id => id)},
                {"questsSeen", JsonList(_notNewQuests, id => id)},
                {"promoShow", JsonList(_promoShow, show => new JSONObject {{"typeId", show.Key}, {"day", show.Value.First}, {"times", show.Value.Second}})},
                {"journal", JsonList(_journal, entry => new JSONObject {{"id", entry.First}, {"date", entry.Second}})}
            }.ToString();
            // The first pass after the start hands each setting's value back: only a change is written.
            if (text != _written)
                File.WriteAllText(FilePath, _written = text);
        }
    }
}
