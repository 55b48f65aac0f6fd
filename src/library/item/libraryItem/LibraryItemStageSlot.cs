using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A slot placed at X, Y on the map of stage StageId.
    /// </summary>
    public class LibraryItemStageSlot : LibraryItem
    {
        public readonly int StageId;
        public readonly int X;
        public readonly int Y;
        public LibraryItemStageSlot(JSONNode config) : base(config) {
            StageId = config["stageId"].AsInt;
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.StageSlot;
        }
    }
}
