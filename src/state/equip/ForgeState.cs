/*
 * Keeps the forge screen's state: which hero items are picked for crafting and how many copies of
 * each, plus the tab, sort and raid-only filters, and republishes all of it through observable
 * AVar fields. Each public mutator changes private fields and then calls UpdateState, which
 * recomputes counts, costs, button flags and the filtered item list from scratch. A craft runs in
 * three steps: CheckHeroes warns when copies must be taken off heroes, ResourceCheck compares the
 * cost with the player's balance, and Craft sends the selection to the server trimmed to an even
 * copy count, since two copies make one result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using api.R;
using ui.managers;
using ui.x.prop;
using ui.rpc;
using library.item.libraryItem.heroItem;
using library.settings;
using state.assetkey;
using state.items;
using state.reject;
using system.localization;
using utils.lang;
using static library.settings.settingsHeroItemUpgrade;

namespace state.equip
{
    public class ForgeState
    {
        /// <summary>
        /// Gets an empty list in the constructor and is replaced wholesale on every UpdateState, so
        /// readers get a fresh list rather than an edited one.
        /// </summary>
        public readonly AVar<List<ForgeListEntry>> ForgeItems = new AVar<List<ForgeListEntry>>(null);

        /// <summary>
        /// One flag per tab; the entry whose index equals the active tab is true, and
        /// ForgeInactiveTab holds the negation at each index.
        /// </summary>
        public readonly AVar<bool>[] ForgeActiveTab = new AVar<bool>[5];

        public readonly AVar<bool>[] ForgeInactiveTab = new AVar<bool>[5];

        /// <summary>
        /// Shows the chosen copy count against the two needed per craft, for example "5/2";
        /// TargetCount is the number of results, chosen copies halved and rounded down.
        /// </summary>
        public readonly AVar<L> SourceCount = new AVar<L>(null);

        public readonly AVar<L> TargetCount = new AVar<L>(null);

        public readonly AVar<bool> CanMax = new AVar<bool>(false);

        public readonly AVar<bool> CanPlus10 = new AVar<bool>(false);

        public readonly AVar<bool> CanPlus2 = new AVar<bool>(false);

        public readonly AVar<bool> CanReset = new AVar<bool>(false);


        public readonly AVar<int> GoldChance = new AVar<int>(0);

        public readonly AVar<int> GoldCost = new AVar<int>(0);

        public readonly AVar<int> RubyCost = new AVar<int>(0);

        public readonly AVar<SHeroItem> SelectedItem = new AVar<SHeroItem>(null);

        public readonly AVar<L> SelAmount = new AVar<L>(null);

        /// <summary>
        /// Maps each picked item to the copies chosen from it; a count can reach TotalAmount, above
        /// the free copies in NumValue, and the excess is taken from heroes that have the item
        /// equipped.
        /// </summary>
        private readonly Dictionary<SHeroItem, int> _selItems = new Dictionary<SHeroItem, int>();

        /// <summary>
        /// Turns a tab index into the slot value the list is filtered by; tab 4 skips the slot
        /// filter.
        /// </summary>
        private static readonly int[] TabMapping = new[] { 0, 2, 1, 3, -1, 4, 5 };

        private int _activeTab;

        private bool _reverseOrder;

        private bool _raidOnly;

        /// <summary>
        /// The item whose level selects the upgrade row for costs and whose type, slot, craft group
        /// and level decide which list entries are inactive; null when nothing is picked.
        /// </summary>
        private SHeroItem _activeItem;

        private HeroEquipType _typeFilter;

        public ForgeState()
        {
            for (var i = 0; i < 5; i++)
            {
                ForgeActiveTab[i] = new AVar<bool>(false);
                ForgeInactiveTab[i] = new AVar<bool>(false);
            }

            ForgeItems.Set(new List<ForgeListEntry>());
        }

        public void SetTypeFilter(HeroEquipType type)
        {
            _typeFilter = type;
        }

        /// <summary>
        /// With resetTab false the current tab survives; sort order, raid filter and the selection
        /// are cleared either way.
        /// </summary>
        public void ResetState(bool resetTab)
        {
            if (resetTab)
            {
                _activeTab = 0;
            }

            _reverseOrder = false;
            _raidOnly = false;
            _selItems.Clear();
            _activeItem = null;
            UpdateState();
        }

        public void PickItem(SHeroItem item)
        {
            // Picking an already picked item removes it; if it was the active one, the first key
            // the dictionary enumerates becomes active, or none when the selection is empty.
            if (_selItems.ContainsKey(item))
            {
                _selItems.Remove(item);
                if (_activeItem == item)
                {
                    _activeItem = _selItems.Count > 0 ? _selItems.First().Key : null;
                }
            }
            else
            {
                _activeItem = item;
                var amount = item.TotalAmount;
                // A single copy can only add one. Otherwise one or two copies are added so the
                // running total becomes even: with 3 copies picked, a stack of 5 adds 1 to make 4;
                // with 4 picked it adds 2 to make 6.
                if (amount == 1)
                {
                    _selItems[item] = 1;
                }
                else
                {
                    var selAmount = _selItems.Values.Sum();
                    _selItems[item] = selAmount % 2 == 0 ? 2 : 1;
                }
            }

            UpdateState();
        }

        /// <summary>
        /// An amount of -1 fills every picked item up to its TotalAmount; any other amount is
        /// handed out one copy at a time over the picked items in turn.
        /// </summary>
        public void Plus(int amount)
        {
            var tAmount = _activeItem.TotalAmount;
            if (amount == -1)
            {
                var list = _selItems.Keys.ToList();
                list.ForEach(k =>
                {
                    _selItems[k] = k.TotalAmount;
                });
            }
            else
            {
                // Room left is the sum over picked items of TotalAmount minus chosen copies;
                // clamping to it lets the loop below end, e.g. A with 1 of 3 chosen and B with 2
                // of 5 leave room 5, so Plus(10) adds 5.
                var selAmount = _selItems.Select(e => e.Key.TotalAmount - e.Value).Sum();
                if (amount > selAmount)
                {
                    amount = selAmount;
                }

                var allItems = _selItems.Keys.ToList();
                var i = 0;

                // Round robin with wrap-around: each pass gives one copy to every item that still
                // has room, so Plus(2) on A and B above raises each by one.
                while (amount > 0)
                {
                    var hItem = allItems[i++];
                    if (i == allItems.Count)
                    {
                        i = 0;
                    }

                    if (_selItems[hItem] < hItem.TotalAmount)
                    {
                        _selItems[hItem]++;
                        amount--;
                    }
                }
            }

            UpdateState();
        }

        /// <summary>
        /// Clears only the selection; tab, sort and raid filter stay as they are.
        /// </summary>
        public void Reset()
        {
            _selItems.Clear();
            _activeItem = null;
            UpdateState();
        }

        public void Tab(int ix)
        {
            _activeTab = ix;
            UpdateState();
        }

        public void ToggleSort()
        {
            _reverseOrder = !_reverseOrder;
            UpdateState();
        }

        public void ToggleRaidOnly()
        {
            _raidOnly = !_raidOnly;
            UpdateState();
        }

        private List<int> HeroesToUnequip()
        {
            var allHeroesUsing = new List<int>();
            // Find the heroes whose copies Craft takes: the lowest ids, one per copy beyond the free ones
            foreach (var kv in _selItems)
            {
                // NumValue counts copies not on any hero; copies chosen beyond it must come from
                // the heroes in UsedForHeroes.
                var amount = kv.Key.NumValue.Get();
                var toSave = kv.Value;
                if (toSave > amount)
                {
                    allHeroesUsing.AddRange(kv.Key.UsedForHeroes.OrderBy(i => i).Take(toSave - amount));
                }
            }

            allHeroesUsing.Sort();
            // If we have odd number of items - only pairs are going to be craftable and we should leave last hero equipped
            var total = _selItems.Select(kv => kv.Value).Sum();
            if (total % 2 != 0 && allHeroesUsing.Count > 0)
            {
                allHeroesUsing.RemoveAt(allHeroesUsing.Count - 1);
            }

            return allHeroesUsing;
        }

        /// <summary>
        /// One copy cannot be crafted, so the player is sent to where another copy can be found;
        /// otherwise a warning lists the heroes to unequip, and with none the flow goes on to the
        /// cost check. The ruby flag is carried through each path.
        /// </summary>
        public void CheckHeroes(bool ruby)
        {
            var amount = _selItems.Select(kv => kv.Value).Sum();

            if (amount == 1)
            {
                MWindow.WhereToGet(new RejectEntry(_activeItem, 1));
            }
            else
            {
                var heros = HeroesToUnequip();
                if (heros.Count > 0)
                {
                    MWindow.CraftWarn(heros, _activeItem, ruby);
                }
                else
                {
                    ResourceCheck(ruby);
                }
            }
        }

        public void ResourceCheck(bool ruby)
        {
            // Reads the balance of the currency chosen by the ruby flag and compares it with the
            // cost UpdateState computed for the current selection.
            var amount = GameState.OfTypeId(ruby ? 2 : 3).NumValue.Get();
            var needed = ruby ? RubyCost.Get() : GoldCost.Get();
            
            if (needed > amount)
            {
                if (ruby)
                {
                    MWindow.NoRubies();
                }
                else
                {
                    MWindow.WhereToGet(new RejectEntry(GameState.OfTypeId(3), needed));
                }
            }
            else
            {
                Craft(ruby);
            }
        }

        /// <summary>
        /// Builds (type id, count, hero id) entries: free copies go into one entry with hero id 0,
        /// and each copy taken from a hero gets its own entry of count 1, lowest hero ids first,
        /// matching HeroesToUnequip.
        /// </summary>
        private void Craft(bool ruby)
        {
            var toCraft = new List<Triplet<int, int, int>>();
            foreach (var kv in _selItems)
            {
                var item = kv.Key;
                var amount = kv.Value;
                var avail = item.NumValue.Get();

                if (avail >= amount)
                {
                    toCraft.Add(new Triplet<int, int, int>(item.TypeId, amount, 0));
                }
                else
                {
                    toCraft.Add(new Triplet<int, int, int>(item.TypeId, avail, 0));
                    var hids = item.UsedForHeroes.OrderBy(i => i).ToList();
                    for (var i = 0; i < amount - avail; i++)
                    {
                        toCraft.Add(new Triplet<int, int, int>(item.TypeId, 1, hids[i]));
                    }
                }
            }

            // Sorting by hero id puts free copies first and hero entries last in ascending id
            // order, so trimming an odd total drops the copy of the highest hero id, the same hero
            // HeroesToUnequip leaves equipped.
            toCraft = toCraft.OrderBy(i => i.Third).ToList();

            // With an odd total the last entry loses one copy, or is dropped when it holds just
            // one: a lone (A, 3, 0) becomes (A, 2, 0).
            if (toCraft.Select(i => i.Second).Sum() % 2 != 0)
            {
                var last = toCraft[toCraft.Count - 1];

                if (last.Second == 1)
                {
                    toCraft.RemoveAt(toCraft.Count - 1);
                }
                else
                {
                    toCraft[toCraft.Count - 1] = new Triplet<int, int, int>(last.First, last.Second - 1, last.Third);
                }
            }

            // The reply lists the crafted items and a broken count; the broken value passed on for
            // display is twice resp.Broken.
            RpcLock.CraftItems(toCraft, ruby ? "ruby" : "gold", resp =>
            {
                if (resp.Items.Count > 0)
                {
                    // Shows the first returned item's type together with the summed amounts of all
                    // returned items.
                    MWindow.CraftOk(GameState.OfTypeId<SHeroItem>(resp.Items[0].TypeId),
                        resp.Items.Select(i => i.Amount).Sum(), resp.Broken * 2);
                }
                else
                {
                    MWindow.CraftFail(resp.Broken * 2);
                }
            });
        }

        /// <summary>
        /// Recomputes every published value from the private fields; each mutator ends here, so any
        /// new value the screen shows must be set here to stay current.
        /// </summary>
        private void UpdateState()
        {
            for (var ix = 0; ix < 5; ix++)
            {
                ForgeActiveTab[ix].Set(ix == _activeTab);
                ForgeInactiveTab[ix].Set(ix != _activeTab);
            }

            var selAmount = _selItems.Select(kv => kv.Value).Sum();
            SourceCount.Set(L.Fixed(selAmount + "/" + 2));
            TargetCount.Set((L) (selAmount / 2));
            // With nothing active the level 1 row is used; First throws InvalidOperationException
            // when the settings have no row for the level.
            var itemLvl = _activeItem == null ? 1 : _activeItem.LibItem.Level;
            var lvl = GameState.LibSettings.HeroItemUpgrade.First(i => i.Level == itemLvl);
            // The small addition keeps truncation from losing a point to floating error: a chance
            // of 0.29 gives 28.999…, and adding 0.001 casts to 29.
            GoldChance.Set((int) (lvl.Chance * 100 + 0.001));
            // Costs are per pair, so an odd selection pays for one pair less: 5 copies at a row
            // price of 100 gold cost 200.
            GoldCost.Set(lvl.Gold * (selAmount / 2));
            RubyCost.Set(lvl.Ruby * (selAmount / 2));
            var selectedItems = _selItems.Values.Sum();
            var totalItems = _selItems.Sum(v => v.Key.TotalAmount);
            // These flags compare chosen copies with the summed TotalAmount of picked items, so +2
            // and +10 are enabled only when that many more copies still fit.
            CanPlus2.Set(selectedItems + 2 <= totalItems);
            CanPlus10.Set(selectedItems + 10 <= totalItems);
            CanMax.Set(selectedItems < totalItems);
            CanReset.Set(_selItems.Count > 0);
            SelAmount.Set((L)selectedItems);
            SelectedItem.Set(_activeItem);

            // Only items of the current equipment type with at least one copy are listed.
            var filtered = GameState.ListAll<SHeroItem>().Where(i => i.TotalAmount > 0 && i.LibItem.HeroEquipType == _typeFilter);

            if (_activeTab != 4)
                filtered = filtered.Where(i => i.LibItem.Slot == TabMapping[_activeTab]);

            if (_raidOnly)
            {
                filtered = filtered.Where(i => i.LibItem.CraftGroup > 0);
            }

            // Both orders break ties by craft group descending, then slot and variant; only the
            // level direction flips, highest first by default.
            if (_reverseOrder)
            {
                filtered = filtered.OrderBy(i => i.LibItem.Level)
                    .ThenByDescending(i => i.LibItem.CraftGroup)
                    .ThenBy(i => i.LibItem.Slot)
                    .ThenBy(i => i.LibItem.VariantId);
            }
            else
            {
                filtered = filtered.OrderByDescending(i => i.LibItem.Level)
                    .ThenByDescending(i => i.LibItem.CraftGroup)
                    .ThenBy(i => i.LibItem.Slot)
                    .ThenBy(i => i.LibItem.VariantId);
            }

            // Mark flags picked items, and Inactive flags those that do not match the active item.
            ForgeItems.Set(filtered.Select(src => new ForgeListEntry
            {
                Item = src,
                FrameAssetKey = src.BackAssetKey(AssetSize.Normal),
                ItemAssetKey = src.AssetKey(AssetSize.Normal),
                StarsAssetKey = src.StarsAssetKey(AssetSize.Normal),
                Amount = src.TotalAmount,
                Equipped = src.UsedForHeroes.Count > 0,
                Mark = _selItems.ContainsKey(src),
                Inactive = IsInactive(src)
            }).ToList());
        }

        /// <summary>
        /// With no active item nothing is inactive; otherwise an item must match the active one on
        /// equipment type, slot, craft group and level.
        /// </summary>
        private bool IsInactive(SHeroItem item)
        {
            if (_activeItem == null) return false;
            return !(item.LibItem.HeroEquipType == _activeItem.LibItem.HeroEquipType &&
                     item.LibItem.Slot == _activeItem.LibItem.Slot &&
                     item.LibItem.CraftGroup == _activeItem.LibItem.CraftGroup &&
                     item.LibItem.Level == _activeItem.LibItem.Level);
        }

        /// <summary>
        /// True when the level below, in the same slot and equipment type, holds at least two
        /// copies in total across all variants and craft groups.
        /// </summary>
        public bool IsCraftable(SHeroItem sHeroItem)
        {
            return GameState.ListAll<SHeroItem>()
                .Where(i => i.LibItem.Level == sHeroItem.LibItem.Level - 1 &&
                            i.LibItem.Slot == sHeroItem.LibItem.Slot &&
                            i.LibItem.HeroEquipType == sHeroItem.LibItem.HeroEquipType)
                .Select(i => i.TotalAmount)
                .Sum() > 1;
        }

        /// <summary>
        /// Picks a starting pair from the variants sharing prevItem's level, slot and equipment
        /// type: two copies of the first variant when it has them, else one copy each of the first
        /// two. variants[0] must exist, and variants[1] too when the first has a single copy.
        /// </summary>
        public void SetupItem(SHeroItem prevItem)
        {
            var variants = GameState.ListAll<SHeroItem>().Where(i =>
                i.LibItem.Level == prevItem.LibItem.Level && i.LibItem.Slot == prevItem.LibItem.Slot &&
                i.LibItem.HeroEquipType == prevItem.LibItem.HeroEquipType && i.TotalAmount > 0).ToList();

            _selItems.Clear();
            _activeItem = null;

            if (variants[0].TotalAmount >= 2)
            {
                _selItems[variants[0]] = 2;
                _activeItem = variants[0];
            }
            else
            {
                _selItems[variants[0]] = 1;
                _selItems[variants[1]] = 1;
                _activeItem = variants[0];
            }

            UpdateState();
        }
    }
}
