/*
 * Represents one kind of hero equipment. It builds and caches asset keys for the icon, frame and
 * stars, and picks localized name and description text by class, slot and variant. It also records
 * which heroes currently wear a copy; TotalAmount adds those to the held count. InitLibItem sets
 * the class index that Name, Description and HasNextLevel rely on. It also records, in a table
 * shared by all instances, the highest level seen for each craft group, class and slot, so
 * HasNextLevel reflects every item initialized so far. Server updates set the held count and raise
 * the shared equipment-changed flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using library.item.libraryItem;
using library.item.libraryItem.hero;
using library.item.libraryItem.heroItem;
using library.item.libraryItem.heroItemBonusList;
using state.assetkey;
using state.equip;
using state.reject;
using state.wheretoget;
using system;
using system.localization;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.items
{
    public class SHeroItem : SBaseItem<LibraryItemHeroItem>
    {
        /// <summary>
        /// Hero type ids; EquipHero and UnequipHero assert that an id is never added twice or
        /// removed when absent.
        /// </summary>
        public readonly List<int> UsedForHeroes = new List<int>();
        /// <summary>
        /// 0 warrior, 1 range, 2 support; assigned in InitLibItem.
        /// </summary>
        private int _classId;

        public L ClassName;
        public string ClassAssetKey;

        private readonly string[] _slotNames = new[] { "weapon", "chest", "head", "feet" };
        /// <summary>
        /// Five colors indexed by (level - 1) / 5, so levels 1 to 5 are gray, 6 to 10 green, up to
        /// level 25.
        /// </summary>
        private readonly string[] _backColors = new[] { "gray", "green", "blue", "purple", "yellow" };
        /// <summary>
        /// Pairs of small and normal keys: icon at 0 and 1, frame at 2 and 3, stars at 4 and 5. Any
        /// size other than Small uses the normal entry.
        /// </summary>
        private readonly string[] _assetKeyCache = new string[6];


        public SHeroItem(LibraryItemHeroItem libItem) : base(libItem)
        {
        }

        /// <summary>
        /// Built once per size, for example a range item in group 3, slot 2, small gives
        /// "ui.equipment.x.range.g3.s2.small". Any type other than Range or Warrior maps to
        /// support.
        /// </summary>
        public override string AssetKey(AssetSize size)
        {
            int cacheIdx = size == AssetSize.Small ? 0 : 1;
            if (_assetKeyCache[cacheIdx] != null)
            {
                return _assetKeyCache[cacheIdx];
            }
            HeroEquipType type = LibItem.HeroEquipType;
            int slot = LibItem.Slot;
            int group = LibItem.CraftGroup;
            string className = type == HeroEquipType.Range ? "range" : type == HeroEquipType.Warrior ? "warrior" : "support";
            string assetKey = "ui.equipment.x." + className + ".g" + group + ".s" + slot + (size == AssetSize.Small ? ".small" : ".normal");
            _assetKeyCache[cacheIdx] = assetKey;
            return assetKey;
        }

        public string BackAssetKey(AssetSize size)
        {
            int cacheIdx = size == AssetSize.Small ? 2 : 3;
            if (_assetKeyCache[cacheIdx] != null)
            {
                return _assetKeyCache[cacheIdx];
            }
            int level = LibItem.Level;
            // For example, level 7 gives (7 - 1) / 5 = 1, so the frame is green.
            string assetKey =
                "ui.equipment.frame." + _backColors[(level - 1) / 5] + (size == AssetSize.Small ? ".small" : ".normal");
            _assetKeyCache[cacheIdx] = assetKey;
            return assetKey;
        }

        public string StarsAssetKey(AssetSize size)
        {
            int cacheIdx = size == AssetSize.Small ? 4 : 5;
            if (_assetKeyCache[cacheIdx] != null)
            {
                return _assetKeyCache[cacheIdx];
            }
            int level = LibItem.Level;
            // Stars cycle from 1 to 5 within each color band, for example level 7 gives 6 % 5 + 1
            // = 2.
            string assetKey = "ui.equipment.level.x" + ((level - 1) % 5 + 1) +
                              ((size == AssetSize.Small) ? ".small" : ".normal");
            _assetKeyCache[cacheIdx] = assetKey;
            return assetKey;
        }

        public override L Name()
        {
            // A variant id of 0 falls back to craft group plus 100, for example group 3 gives 103.
            int vId = LibItem.VariantId == 0 ? LibItem.CraftGroup + 100 : LibItem.VariantId;
            // Class index 2, and any other value, takes the support text.
            switch (_classId)
            {
                case 0:
                    return L.Item.Equip.Warrior.Name(LibItem.Slot, vId);
                case 1:
                    return L.Item.Equip.Range.Name(LibItem.Slot, vId);
                default:
                    return L.Item.Equip.Support.Name(LibItem.Slot, vId);
            }
        }

        public override L Description()
        {
            int vId = LibItem.VariantId == 0 ? LibItem.CraftGroup + 100 : LibItem.VariantId;
            switch (_classId)
            {
                case 0:
                    return L.Item.Equip.Warrior.Description(vId);
                case 1:
                    return L.Item.Equip.Range.Description(vId);
                default:
                    return L.Item.Equip.Support.Description(vId);
            }
        }

        public int TotalAmount
        {
            get { return NumValue.Get() + UsedForHeroes.Count; }
        }

        public bool HasNextLevel
        {
            get
            {
                // The key is group*100 + class*10 + slot, for example group 3, range, slot 2 gives
                // 312. This item's own InitLibItem adds its key, so the lookup needs that call
                // first.
                return LibItem.Level < _maxLevels[LibItem.CraftGroup * 100 + _classId * 10 + LibItem.Slot];
            }
        }

        /// <summary>
        /// Shared by all equipment items and filled during InitLibItem.
        /// </summary>
        private static Dictionary<int, int> _maxLevels = new Dictionary<int, int>();

        public override void InitLibItem()
        {
            switch (LibItem.HeroEquipType)
            {
                case HeroEquipType.Warrior:
                    ClassName = L.Wnd.Equip.Class.Warrior;
                    ClassAssetKey = "ui.equipment.class.warrior";
                    _classId = 0;
                    break;
                case HeroEquipType.Range:
                    ClassName = L.Wnd.Equip.Class.Range;
                    ClassAssetKey = "ui.equipment.class.shooter";
                    _classId = 1;
                    break;
                case HeroEquipType.Support:
                    ClassName = L.Wnd.Equip.Class.Support;
                    ClassAssetKey = "ui.equipment.class.support";
                    _classId = 2;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            int lvl = LibItem.Level;
            int id = LibItem.CraftGroup * 100 + _classId * 10 + LibItem.Slot;
            // Keeps only the highest level per key; a lower level seen later leaves the entry
            // unchanged.
            if (_maxLevels.ContainsKey(id))
            {
                if (_maxLevels[id] < lvl)
                {
                    _maxLevels[id] = lvl;
                }
            } else
            {
                _maxLevels[id] = lvl;
            }
        }

        public void EquipHero(int heroId)
        {
            Assert.True(!UsedForHeroes.Contains(heroId), "!_usedForHeroes.Contains("+ heroId + "/" + TypeId +")");
            UsedForHeroes.Add(heroId);
        }

        public void UnequipHero(int heroId)
        {
            Assert.True(UsedForHeroes.Contains(heroId), "_usedForHeroes.Contains("+ heroId + "/" + TypeId +")");
            UsedForHeroes.Remove(heroId);
        }
        
        public override void UpdateFromJson(JSONNode node)
        {
            // The equipment-changed flag is raised on every update, even when the amount is
            // unchanged.
            NumValue.Set(node["amount"].AsInt);
            EquipUtils.EquipmentChanged.Set(true);
        }

        public override List<ItemLocation> WhereToGet(RejectEntry requirement)
        {
            var missions = MissionFinder.WhereToFind(TypeId);
            var canCraft = GameState.Forge.IsCraftable(this);
            var ret = new List<ItemLocation>();
            // When the item can be crafted, the third mission is dropped; for example, five
            // missions become four plus the forge entry.
            if (canCraft && missions.Count > 2)
            {
                missions.RemoveAt(2);
            }

            if (canCraft)
            {
                // The forge entry comes before the mission entries.
                ret.Add(new ForgeLocation(this));
            }
            ret.AddRange(missions.Select(m => new MissionLocation(m)));

            return ret;
        }
    }
}
