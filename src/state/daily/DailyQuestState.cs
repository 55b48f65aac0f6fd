/*
 * Holds today's quest progress from the server's state object, with the point total, quest entries
 * and chest thresholds. Update replaces all three from one config and passes its "bonus" node on
 * to the daily bonus state. Each chest's glow follows both Points and Chests. It turns on when
 * enough points are gathered for that chest and it is still closed.
 */
using System.Collections.Generic;
using System.Linq;
using api.R;
using library.root;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.daily
{
    /// <summary>
    /// Today's quests: each gives points when its reward is taken, and three chests open at their
    /// point thresholds. A chest glows while it can be opened. The daily bonus comes in the same
    /// state object.
    /// </summary>
    public class DailyQuestState
    {
        public static List<DailyQuest> DailyQuests;

        public readonly AVar<int> Points = new AVar<int>(0);
        public readonly AVar<List<DailyQuestEntry>> Quests = new AVar<List<DailyQuestEntry>>(new List<DailyQuestEntry>());
        public readonly AVar<List<DailyChest>> Chests = new AVar<List<DailyChest>>(new List<DailyChest>());
        public readonly Prop<bool> Chest1Glow;
        public readonly Prop<bool> Chest2Glow;
        public readonly Prop<bool> Chest3Glow;

        /// <summary>
        /// Only three glow values are made, for chest indices 0 to 2. A fourth chest in the config
        /// gets no glow.
        /// </summary>
        public DailyQuestState()
        {
            Chest1Glow = Glow(0);
            Chest2Glow = Glow(1);
            Chest3Glow = Glow(2);
        }

        private Prop<bool> Glow(int index)
        {
            // A chest glows only if its index exists, it is unopened and Points reaches its
            // threshold. With thresholds 40, 80, 120, Points 90 and none opened, chests 0 and 1
            // glow but not 2. If only two chests were sent, index 2 is false.
            return AFunc<bool>.Of(Points, Chests, (p, c) => index < c.Count && !c[index].Opened && p >= c[index].Points);
        }

        public void InitLib(List<CostItem> refreshCost)
        {
        }

        public void Update(JSONNode config)
        {
            Points.Set(config["points"].AsInt);
            Quests.Set(config["quests"].AsArray.Children.Select(q => new DailyQuestEntry(q)).ToList());
            Chests.Set(config["chests"].AsArray.Children.Select(c => new DailyChest(c)).ToList());
            // The daily bonus arrives inside this state object, so it is refreshed together with
            // the quests.
            GameState.DailyBonusState.Update(config["bonus"]);
        }
    }

    public class DailyQuestEntry
    {
        public readonly int Id;
        public readonly int Progress;
        public readonly int Goal;
        public readonly int Points;
        public readonly int State;
        public readonly List<RewardItem> Reward;

        public DailyQuestEntry(JSONNode config)
        {
            Id = config["id"].AsInt;
            Progress = config["progress"].AsInt;
            Goal = config["goal"].AsInt;
            Points = config["points"].AsInt;
            State = config["state"].AsInt;
            Reward = config["reward"].AsArray.Children.Select(r => new RewardItem(r)).ToList();
        }
    }

    public class DailyChest
    {
        public readonly int Points;
        public readonly bool Opened;

        public DailyChest(JSONNode config)
        {
            Points = config["points"].AsInt;
            Opened = config["opened"].AsBool;
        }
    }
}
