using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A resource that regains one point every GenerateDuration seconds up to Capacity.
    /// </summary>
    public class LibraryItemRefillable : LibraryItem
    {
        public readonly int Capacity;
        public readonly int GenerateDuration;
        public LibraryItemRefillable(JSONNode config) : base(config) {
            Capacity = config["capacity"].AsInt;
            GenerateDuration = config["generateDuration"].AsInt;
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Refillable;
        }
    }
}
