using library.item.libraryItem;
using state.assetkey;
using state.utils;
using utils.SimpleJSON;

namespace state.items
{
    /// <summary>
    /// Hero tier as its own item, like SLevel: NumValue is the tier, 1 to 4; each tier opens one
    /// more skill.
    /// </summary>
    public class STier : SBaseItem<LibraryItemHero>
    {
        public Upgradable<library.item.libraryItem.heroTiers.HeroTier> TierInfo;

        public STier(LibraryItemHero libItem) : base(libItem)
        {
        }

        public override void InitLibItem()
        {
            TierInfo = new Upgradable<library.item.libraryItem.heroTiers.HeroTier>(LibItem.Tiers, t => t.TierLevel, NumValue);
        }

        public override void UpdateFromJson(JSONNode node)
        {
            NumValue.Set(node["tier"].AsInt);
        }

        public override string AssetKey(AssetSize size)
        {
            return "res.tier." + size.Suffix;
        }
    }
}
