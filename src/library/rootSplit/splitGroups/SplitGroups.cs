/*
 * Holds one integer group number, read from the "group" key of an element of a split's groups
 * array.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.rootSplit.splitGroups
{
    public class SplitGroups
    {
        public readonly int Group;
        public SplitGroups(JSONNode config) {
            Group = config["group"].AsInt;
        }
    }
}
