using System.Collections.Generic;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A countable resource (gold, gems, tokens, ...). Tags such as "common" or "rare" rank it when
    /// a missing resource is shown.
    /// </summary>
    public class LibraryItemResource : LibraryItem
    {
        public readonly List<string> Tags;
        public LibraryItemResource(JSONNode config) : base(config) {
            Tags = new List<string>();
            JSONArray tagsArray = config["tags"].AsArray;
            foreach (JSONNode tagsItem in tagsArray)
            {
                Tags.Add(tagsItem.Value);
            }
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Resource;
        }
    }
}
