using System.Collections.Generic;
using library.item.libraryItem.collectionLevels;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A levelled collection shown in the menu of ship level ShipLevel, sorted by Order.
    /// </summary>
    public class LibraryItemCollection : LibraryItem
    {
        /// <summary>
        /// Levels keep JSON order; the state indexes its bonuses by each entry's own Level.
        /// </summary>
        public readonly List<CollectionLevel> Levels;
        public readonly int ShipLevel;
        public readonly int Order;
        public LibraryItemCollection(JSONNode config) : base(config) {
            Levels = new List<CollectionLevel>();
            JSONArray levelsArray = config["levels"].AsArray;
            foreach (JSONNode levelsItem in levelsArray)
            {
                CollectionLevel parser_levels = new CollectionLevel(levelsItem);
                if (parser_levels != null) {
                    Levels.Add(parser_levels);
                }
            }
            ShipLevel = config["shipLevel"].AsInt;
            Order = config["order"].AsInt;
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Collection;
        }
    }
}
