/*
 * Parses one split definition: an id, a target action string, the list of groups and a default
 * group number. Groups are built from the "groups" array, one SplitGroups per element, in JSON
 * order.
 */
using System.Collections.Generic;
using utils.SimpleJSON;
using library.rootSplit.splitGroups;

namespace library.rootSplit
{
    public class Split
    {
        public readonly int Id;
        public readonly string TargetAction;
        public readonly List<SplitGroups> Groups;
        public readonly int DefaultGroup;

        public Split(JSONNode config)
        {
            Id = config["id"].AsInt;
            TargetAction = config["targetAction"].Value;
            Groups = new List<SplitGroups>();
            var groupsArray = config["groups"].AsArray;
            foreach (JSONNode groupsItem in groupsArray)
            {
                SplitGroups parsedGroups = new SplitGroups(groupsItem);
                if (parsedGroups != null)
                {
                    Groups.Add(parsedGroups);
                }
            }
            // DefaultGroup is read on its own; the constructor does not require it to match any
            // Group value in Groups.
            DefaultGroup = config["defaultGroup"].AsInt;
        }
    }
}
