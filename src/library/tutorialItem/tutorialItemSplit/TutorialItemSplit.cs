using System.Collections.Generic;
using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemSplit
{
    /// <summary>
    /// The split test a tutorial belongs to and the groups that see it. SplitId 0 (or an absent
    /// "split") means every user.
    /// </summary>
    public class TutorialItemSplit
    {
        public readonly int SplitId;
        public readonly List<int> Group;
        public TutorialItemSplit(JSONNode config) {
            SplitId = config["splitId"].AsInt;
            Group = new List<int>();
            JSONArray groupArray = config["group"].AsArray;
            foreach (JSONNode groupItem in groupArray)
            {
                Group.Add(groupItem.AsInt);
            }
        }
    }
}
