/*
 * Base of the library's items: the constructor reads the fields all kinds share, typeId and
 * assetKey, and FromJSON picks one of thirteen subclasses by the "type" string; each subclass
 * names its kind through GetLibraryItemType.
 */
using utils.SimpleJSON;
using library.item.libraryItem;

namespace library.item
{
    /// <summary>
    /// One game item (resource, hero, mission, ...). The JSON "type" ("resource", "heroItem",
    /// "stageSlot", ...) picks the subclass, which adds the fields of its kind.
    /// </summary>
    public abstract class LibraryItem
    {
        public readonly int TypeId;
        public readonly string AssetKey;
        /// <summary>
        /// Protected, so only subclasses call it; each passes its whole config node, so the shared
        /// fields come from the same object as the subclass's own.
        /// </summary>
        protected LibraryItem(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            AssetKey = config["assetKey"].Value;
        }

        /// <summary>
        /// Subclasses return a fixed member, e.g. LibraryItemStageSlot returns StageSlot.
        /// </summary>
        public abstract LibraryItemType GetLibraryItemType();

        /// <summary>
        /// An unknown type gives null, and LibRoot drops that entry.
        /// </summary>
        public static LibraryItem FromJSON(JSONNode config)
        {
            // The string match is exact and case-sensitive: "Hero" or "hero " matches no case and
            // falls to the default.
            switch (config["type"].Value)
            {
                case "achievement":
                    return new LibraryItemAchievement(config);
                case "bonus":
                    return new LibraryItemBonus(config);
                case "collection":
                    return new LibraryItemCollection(config);
                case "hero":
                    return new LibraryItemHero(config);
                case "heroItem":
                    return new LibraryItemHeroItem(config);
                case "heroSkill":
                    return new LibraryItemHeroSkill(config);
                case "mission":
                    return new LibraryItemMission(config);
                case "quest":
                    return new LibraryItemQuest(config);
                case "refillable":
                    return new LibraryItemRefillable(config);
                case "resource":
                    return new LibraryItemResource(config);
                case "shop":
                    return new LibraryItemShop(config);
                case "stage":
                    return new LibraryItemStage(config);
                case "stageSlot":
                    return new LibraryItemStageSlot(config);
                default:
                    return null;
            }
        }
    }
}
