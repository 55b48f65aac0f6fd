/*
 * Shows one hero's portrait and stats, four equipment slot rows and the hero's skills, and sends
 * equip and unequip requests to the server. Each slot row keeps two reactive lists: the worn item,
 * and the fitting spare items, which appear only while the slot is empty. Both lists are kept in
 * _lists and destroyed in OnClose. Item rows open the forge and skill frames open an info window,
 * both pushed through MWindow.
 */
using System.Collections.Generic;
using System.Linq;
using state;
using state.assetkey;
using state.equip;
using state.items;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.raw;
using ui.x.support;
using utils.SimpleJSON;

namespace ui.layout.windows.team
{
    /// <summary>
    /// One hero: its four equipment slots and its skills. A filled slot shows its item with a
    /// button that empties it; an empty one lists the spare items that fit it (the hero's class,
    /// the slot's index) to put on. Every item can be taken to the forge.
    /// </summary>
    public class HeroWindow : UntabbedWindow
    {
        private readonly SHero _hero;

        /// <summary>The slot lists, which watch the equipment after the window is gone unless destroyed.</summary>
        private readonly List<BaseProp> _lists = new List<BaseProp>();

        public HeroWindow(SHero hero)
        {
            _hero = hero;
        }

        protected override int Width()
        {
            return 704;
        }

        protected override int Height()
        {
            return 1100;
        }

        protected override L Title()
        {
            return _hero.Name();
        }

        protected override IObj WindowContent()
        {
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12)[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                    X.Img("ui.frame.metal")[
                        X.Img(_hero.AssetKey(AssetSize.Normal))
                    ],
                    X.VDiv(null, null, 0, 0, 0, 0, 4)[
                        X.HDiv(null, null, 0, 0, 0, 0, 6)[X.Img(_hero.ClassAssetKey), Txt.Accent(_hero.ClassName)],
                        X.HDiv(null, null, 0, 0, 0, 0, 6)[Txt.Accent(L.Wnd.Hero.Level), Txt.Accent(_hero.Level.ValueFormatted)],
                        X.HDiv(null, null, 0, 0, 0, 0, 6)[Txt.Accent(L.Wnd.Hero.Mastery), Txt.Accent(_hero.Tier.NumValue.Map(L.Hero.Tier.Letter))],
                        X.HDiv(null, null, 0, 0, 0, 0, 6)[Txt.Accent(L.Wnd.Rating.Score.Might), Txt.Accent(_hero.Might.CastToT())]
                    ]
                ],
                Area.Light(U.Parent, U.Parent)[
                    X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                        X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                            Enumerable.Range(0, 4).Select(Slot).ToArray()
                        ]
                    ]
                ],
                Txt.Accent(L.Wnd.Equip.Skills),
                X.HDiv(null, null, 0, 0, 0, 0, 12)[
                    _hero.Skills.Where(s => s != null).Select(Skill).ToArray()
                ]
            ];
        }

        /// <summary>
        /// WindowContent calls this for indexes 0 to 3, so _hero.Slots must hold at least four
        /// entries.
        /// </summary>
        private IObj Slot(int index)
        {
            var slot = _hero.Slots[index];
            // The worn item becomes a list of zero or one item, so Repeat can draw it like the
            // spare list. An empty slot gives no worn row and so no unequip button.
            var worn = slot.Item.Map(item => item == null ? new List<SHeroItem>() : new List<SHeroItem> {item});
            // The spare list is worked out again whenever EquipmentChanged or the slot's item
            // changes. The changed value itself is ignored and only sets off the recount. While an
            // item is worn the list is empty, so no equip buttons show.
            var spare = AFunc<List<SHeroItem>>.Of(EquipUtils.EquipmentChanged, slot.Item,
                (changed, item) => item == null ? Fitting(index) : new List<SHeroItem>());
            // Both props have to be added here, or OnClose cannot destroy them.
            _lists.Add(worn);
            _lists.Add(spare);
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                X.Img(slot.FrameAssetKey, 88, 88)[
                    X.Img(slot.BgAssetKey, 88, 88),
                    X.Img(slot.FgAssetKey, 88, 88),
                    X.ImgFixed("ui.marker.exclaim", slot.Marker, anchor: Anchor.RightTop, zIndex: 2)
                ],
                X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                        worn.Repeat(item => ItemRow(item, Btn.AlwaysBlue(L.Btn.Equip.Off, () => Unequip(index), 140)))
                    ],
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                        spare.Repeat(item => ItemRow(item, Btn.AlwaysGreen(L.Btn.Equip.On, () => Equip(index, item), 140)))
                    ]
                ]
            ];
        }

        /// <summary>
        /// The spare items that fit the slot, as EquipUtils.SlotMarker counts them.
        /// </summary>
        private List<SHeroItem> Fitting(int index)
        {
            // The hero class and each item's equip type are compared as enum names through
            // ToString, so they match only when both enums use the same member name.
            var heroClass = _hero.LibItem.HeroPirateClass.ToString();
            // Keeps items with a count above 0, this slot's index and the hero's class, highest
            // level first. For example, levels 3, 7 and 5 list as 7, 5, 3.
            return GameState.ListAll<SHeroItem>()
                .Where(i => i.NumValue.Get() > 0 && i.LibItem.Slot == index && i.LibItem.HeroEquipType.ToString() == heroClass)
                .OrderByDescending(i => i.LibItem.Level)
                .ToList();
        }

        private static IObj ItemRow(SHeroItem item, IObj action)
        {
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                Frame.SmallWithTooltip(item),
                Txt.Accent(item.ValueFormatted),
                WinBlock.FillSpacer(),
                action,
                Btn.AlwaysBlue(L.Btn.Equip.Forge, () => MWindow.Forge(item), 140)
            ];
        }

        private void Equip(int index, SHeroItem item)
        {
            // Nothing changes locally here; the slot rows redraw only when slot.Item or
            // EquipmentChanged change.
            Rpc.SpinnerQuery("heroEquip", new JSONObject {{"heroId", _hero.TypeId}, {"slot", index}, {"typeId", item.TypeId}});
        }

        private void Unequip(int index)
        {
            Rpc.SpinnerQuery("heroUnequip", new JSONObject {{"heroId", _hero.TypeId}, {"slot", index}});
        }

        protected override void OnClose()
        {
            // Destroys every worn and spare list created by Slot.
            _lists.ForEach(p => p.Destroy());
        }

        private static IObj Skill(SSkill skill)
        {
            return X.VDiv(null, null, 0, 0, 0, 0, 4)[
                SkillFrame.Normal(skill, () => MWindow.Push(InfoWindowUtils.SkillInfo(skill))),
                Txt.Accent(skill.NumValue.Map(v => L.Wnd.Level.Short(v)))
            ];
        }
    }
}
