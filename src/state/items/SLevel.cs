/*
 * Models a hero's level as an item built on the hero library record. NumValue is the level and Xp
 * the hero's current experience. Derived props give the next level's threshold, the experience
 * still missing, and whether team experience covers it. InitLibItem must run before those props
 * are read; server updates set only level and xp, and the derived values follow them.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using library;
using library.item.libraryItem;
using library.item.libraryItem.heroLevels;
using state.assetkey;
using state.reject;
using state.utils;
using state.wheretoget;
using system;
using system.localization;
using ui.x.prop;
using utils;
using utils.lang;
using utils.SimpleJSON;

namespace state.items
{
    public class SLevel : SBaseItem<LibraryItemHero>
    {
        public Upgradable<HeroLevel> LevelInfo;

        public Prop<int>/*hero level exp*/ NeedExp;
        public Prop<int>/*next hero level exp*/ NextLevelExp;
        public readonly AVar<int>/*hero current exp*/ Xp = new AVar<int>(0);
        public Prop<bool>/*enough exp?*/ EnoughExp;

        public SLevel(LibraryItemHero libItem) : base(libItem)
        {
        }

        public override void InitLibItem()
        {
            // Wraps the level list keyed by Level with its requirements; the hero's level marker
            // reads its max-level and rejection props.
            LevelInfo = new Upgradable<HeroLevel>(LibItem.Levels, lvl => lvl.Level, NumValue, lvl => lvl.Requirements,
                null);
            int maxLevel = LibItem.Levels.Max(lvl => lvl.Level);
            // Indexed directly by level number; entries for levels that are not listed stay 0.
            int[] exp = new int[maxLevel + 1];
            LibItem.Levels.ForEach(lvl => exp[lvl.Level] = lvl.Experience);
            // Threshold of the next level, for example level 3 reads exp[4]; at max level it is 0.
            NextLevelExp = NumValue.Map(lvl => lvl == maxLevel ? 0 : exp[lvl + 1]);
            // For example, a threshold of 500 with 320 xp leaves 180; at max level the value is
            // zero or negative.
            NeedExp = AFunc<int>.Of(Xp, NextLevelExp, (have, next) => next - have);
            // Team experience is the pool the hero draws from; enough when it covers the
            // remaining need.
            EnoughExp = AFunc<bool>.Of(GameState.OfTypeId(PermanentId.TeamXp).NumValue, NeedExp, (total, need) => need <= total);
        }

        public override void UpdateFromJson(JSONNode node)
        {
            NumValue.Set(node["level"].AsInt);
            Xp.Set(node["xp"].AsInt);
        }

        public override string AssetKey(AssetSize size)
        {
            // The key depends only on the size suffix, so every hero's level shares one icon.
            return "res.level." + size.Suffix;
        }

        public override L Name()
        {
            return L.Item.Level.Name;
        }

        public override L Description()
        {
            return L.Item.Level.Description;
        }

        public override List<ItemLocation> WhereToGet(RejectEntry requirement)
        {
            // Level experience comes from the same places as team experience.
            return GameState.OfTypeId(PermanentId.TeamXp).WhereToGet(requirement);
        }
    }
}
