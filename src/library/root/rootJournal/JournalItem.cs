/*
 * Parses one journal entry: its id and an icon asset key. It also builds a Requirements object
 * from the nested "requirements" node and a list of JournalComment entries from the "comments"
 * array, kept in JSON order. LibRoot creates one instance for each element of its "journal" array.
 */
using System.Collections.Generic;
using UnityEngine;
using library.requirements;
using library.root.rootJournal.rootJournalComments;
using utils.SimpleJSON;

namespace library.root.rootJournal
{
    public class JournalItem
    {
        public readonly int JournalId;
        public readonly string IconAssetKey;
        public readonly Requirements Requirements;
        public readonly List<JournalComment> Comments;
        public JournalItem(JSONNode config) {
            JournalId = config["journalId"].AsInt;
            IconAssetKey = config["iconAssetKey"].Value;
            Requirements = new Requirements(config["requirements"]);
            Comments = new List<JournalComment>();
            JSONArray commentsArray = config["comments"].AsArray;
            foreach (JSONNode commentsItem in commentsArray)
            {
                JournalComment parser_comments = new JournalComment(commentsItem);
                if (parser_comments != null) {
                    Comments.Add(parser_comments);
                }
            }
        }
    }
}
