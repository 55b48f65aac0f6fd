/*
 * Builds the forge screen as a view over the shared ForgeState. The constructor sets the class
 * filter, resets the state, selects the tab for the target's slot and may pre-pick a source item;
 * WindowContent then binds tabs, filters, the item grid, counts, chance and costs to that state's
 * props. Every button calls back into ForgeState, so selection and filters live there, not in the
 * window. In the constructor, the filter and reset come before the tab choice and the pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using library.item.libraryItem.heroItem;
using state;
using state.assetkey;
using state.equip;
using state.items;
using state.utils;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows.forge
{
    /// <summary>
    /// The forge, bound to GameState.Forge: slot tabs, the class filter, sorting and the raid-only
    /// filter over the list of items; a tap picks an item (or drops it), and each pair of the
    /// picked copies makes one item of the next level, for gold at a chance or for rubies.
    /// </summary>
    public class ForgeWindow : UntabbedWindow
    {
        /// <summary>
        /// The tabs in ForgeState's order: weapon, head, chest, feet (slots 0, 2, 1, 3), then all.
        /// </summary>
        private static readonly L[] TabTitles = {L.Wnd.Title.Weapon, L.Wnd.Title.Head, L.Wnd.Title.Chest, L.Wnd.Title.Feet, L.Wnd.Title.Arms};
        /// <summary>
        /// Maps tab index to item slot, in the same order as the first four titles. Array.IndexOf
        /// turns a slot back into a tab, e.g. slot 1 gives index 2, the chest tab.
        /// </summary>
        private static readonly int[] TabSlots = {0, 2, 1, 3};

        /// <summary>
        /// A reference to the shared forge state, not a copy; all reads and writes go there.
        /// </summary>
        private readonly ForgeState _forge = GameState.Forge;

        /// <summary>
        /// Shows the target's class and slot; a pair of the level below is picked when the player
        /// has one.
        /// </summary>
        public ForgeWindow(SHeroItem target)
        {
            // The filter is set first, so it is already in place for the reset and the tab change
            // that follow.
            _forge.SetTypeFilter(target.LibItem.HeroEquipType);
            _forge.ResetState(true);
            // A slot not in TabSlots gives -1, which falls back to tab 4, the all tab. Slot 3
            // gives tab 3, feet.
            var tab = Array.IndexOf(TabSlots, target.LibItem.Slot);
            _forge.Tab(tab < 0 ? 4 : tab);
            if (_forge.IsCraftable(target))
            {
                // The source is the first owned item one level below the target with the same slot
                // and class; a level 4 target picks a level 3 item. This runs only when
                // IsCraftable returns true.
                _forge.SetupItem(GameState.ListAll<SHeroItem>().First(i => i.LibItem.Level == target.LibItem.Level - 1 &&
                    i.LibItem.Slot == target.LibItem.Slot && i.LibItem.HeroEquipType == target.LibItem.HeroEquipType));
            }
        }

        protected override int Width()
        {
            return 704;
        }

        protected override int Height()
        {
            return 1200;
        }

        protected override L Title()
        {
            return L.Wnd.Equip.Forge;
        }

        protected override IObj WindowContent()
        {
            // The selected item as a list of zero or one items, so Repeat shows either nothing or
            // its frame.
            var picked = _forge.SelectedItem.Map(i => i == null ? new List<SHeroItem>() : new List<SHeroItem> {i});
            // The grid holds 5 cells of 100x100 per row, and the no-items text shows when
            // ForgeItems is empty. The +2 and +10 buttons pass their step to Plus, while Max
            // passes -1.
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12)[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                    Enumerable.Range(0, 5).Select(Tab).ToArray()
                ],
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                    TypeFilter(HeroEquipType.Warrior, "ui.equipment.class.warrior"),
                    TypeFilter(HeroEquipType.Range, "ui.equipment.class.shooter"),
                    TypeFilter(HeroEquipType.Support, "ui.equipment.class.support"),
                    X.Btn("ui.equipment.ui.sort", _forge.ToggleSort),
                    X.Btn("ui.equipment.ui.raid", _forge.ToggleRaidOnly)
                ],
                Area.Light(U.Parent, U.Parent)[
                    X.Div(_forge.ForgeItems.Map(l => l.Count == 0))[Txt.Accent(L.Wnd.Equip.Noitems)],
                    X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                        X.GridDiv(U.Parent, U.Content, 5, 100, 100, 0, 0, 0, 0, 12, 12, Anchor.MiddleTop)[
                            _forge.ForgeItems.Repeat(Entry)
                        ]
                    ]
                ],
                Area.Dark()[
                    X.HDiv(U.Parent, null, 0, 0, 0, 0, 24)[
                        X.VDiv(null, null, 0, 0, 0, 0, 4)[
                            Txt.Accent(L.Wnd.Equip.From),
                            X.Div(_forge.SelectedItem.Map(i => i == null))[Txt.Accent(L.Wnd.Equip.Pickitem)],
                            X.Div()[picked.Repeat(Frame.SmallWithTooltip)],
                            Txt.Accent(_forge.SourceCount)
                        ],
                        X.VDiv(null, null, 0, 0, 0, 0, 4)[
                            Txt.Accent(L.Wnd.Equip.Youget),
                            Txt.Accent(_forge.TargetCount)
                        ],
                        X.VDiv(null, null, 0, 0, 0, 0, 4)[
                            Txt.Accent(L.Wnd.Equip.Chance),
                            Txt.Accent(_forge.GoldChance.Map(v => L.Fixed(v + "%")))
                        ]
                    ]
                ],
                X.HDiv(null, null, 0, 0, 0, 0, 8)[
                    Btn.GreenOld(L.Fixed("+2"), _forge.CanPlus2, () => _forge.Plus(2), 140),
                    Btn.GreenOld(L.Fixed("+10"), _forge.CanPlus10, () => _forge.Plus(10), 140),
                    Btn.GreenOld(L.Wnd.Max, _forge.CanMax, () => _forge.Plus(-1), 140),
                    Btn.GreenOld(L.Btn.Equip.Reset, _forge.CanReset, _forge.Reset, 200)
                ],
                X.HDiv(null, null, 0, 0, 0, 0, 12)[
                    Craft(Pm.Gold, _forge.GoldCost, false),
                    Craft(Pm.Ruby, _forge.RubyCost, true)
                ]
            ];
        }

        private IObj Tab(int index)
        {
            // Each tab stacks a dark button, shown by ForgeInactiveTab, over a blue image, shown
            // by ForgeActiveTab, for the same index. The active look is a plain image with no tap
            // handler.
            return X.Div()[
                X.BtnSliced("ui.btn.dark", _forge.ForgeInactiveTab[index], () => _forge.Tab(index), 120, 64)[Txt.Tab(TabTitles[index])],
                X.ImgSliced("ui.btn.blue", _forge.ForgeActiveTab[index], 120, 64)[Txt.Tab(TabTitles[index])]
            ];
        }

        private IObj TypeFilter(HeroEquipType type, string assetKey)
        {
            return X.Btn(assetKey, () =>
            {
                // Reset follows the filter change; it is the same call the reset button makes.
                _forge.SetTypeFilter(type);
                _forge.Reset();
            });
        }

        private IObj Entry(ForgeListEntry entry)
        {
            // Frame, item and stars are stacked at 88x88. The check and equipped markers sit in
            // opposite top corners at zIndex 3, and the amount sits at the bottom at zIndex 4.
            return X.Btn("ui.frame.ability", () =>
            {
                // Taps on inactive entries do nothing, and those entries are also drawn at half
                // opacity.
                if (!entry.Inactive)
                {
                    _forge.PickItem(entry.Item);
                }
            }, opacity: entry.Inactive ? 0.5 : 1)[
                X.Img(entry.FrameAssetKey, 88, 88),
                X.Img(entry.ItemAssetKey, 88, 88),
                X.Img(entry.StarsAssetKey, 88, 88),
                entry.Mark ? X.ImgFixed("ui.marker.check", anchor: Anchor.RightTop, zIndex: 3) : null,
                entry.Equipped ? X.ImgFixed("ui.marker.equipped", anchor: Anchor.LeftTop, zIndex: 3) : null,
                X.DivFixed(null, null, Anchor.MiddleBottom, 0, -4, zIndex: 4)[Txt.SmallerLight((L) entry.Amount)]
            ];
        }

        /// <summary>
        /// Lit while something is picked; ForgeState checks the pair, the heroes and the price.
        /// </summary>
        private IObj Craft(Item currency, Prop<int> cost, bool ruby)
        {
            // The label carries the currency icon and the live cost from the given prop.
            var label = X.HDiv(null, null, 0, 0, 0, 0, 6)[
                Txt.BtnGreen(L.Btn.Equip.Craft),
                X.Img(currency.AssetKey(AssetSize.Tiny)),
                Txt.BtnGreen(cost.CastToT())
            ];
            // The green button and the dark image are gated by CanReset and its negation, so craft
            // is offered exactly when reset is. A tap goes to CheckHeroes with the ruby flag
            // rather than straight to crafting.
            return X.Div()[
                X.BtnSliced("splash.btn.green", _forge.CanReset, () => _forge.CheckHeroes(ruby), 280, null, 0, 0, 0, 4, r: true)[label],
                X.ImgSliced("ui.btn.dark", _forge.CanReset.Not(), 280, null, 0, 0, 0, 4)[Txt.BtnDisabled(L.Btn.Equip.Craft)]
            ];
        }
    }
}
