using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// An achievement; the state it reaches comes from the server.
    /// </summary>
    public class LibraryItemAchievement : LibraryItem
    {
        public LibraryItemAchievement(JSONNode config) : base(config) {
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Achievement;
        }
    }
}
