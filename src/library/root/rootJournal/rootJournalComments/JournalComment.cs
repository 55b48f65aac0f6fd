/*
 * Holds a single string, the icon asset key, taken from the node's "iconAssetKey" value.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.root.rootJournal.rootJournalComments
{
    public class JournalComment
    {
        public readonly string IconAssetKey;
        public JournalComment(JSONNode config) {
            IconAssetKey = config["iconAssetKey"].Value;
        }
    }
}
