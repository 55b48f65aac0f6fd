/*
 * Builds the popup for a stage slot: a countdown row or a ready notice, then one row per mission
 * of the slot's stage whose value is 1. Each row's button starts that mission in this slot through
 * RpcLock. Readiness comes from the slot's refill seconds, so the countdown, the notice and every
 * button switch together as that value changes.
 */
using System.Linq;
using state;
using state.assetkey;
using state.items;
using system.localization;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.slot
{
    /// <summary>
    /// A repeatable mission slot: the missions of its stage the player has completed, each
    /// started from here while the slot is ready, and the time until it refills.
    /// </summary>
    public class SlotPreviewWindow : SimplePopupBase
    {
        private readonly SStageSlot _slot;

        public SlotPreviewWindow(SStageSlot slot) : base(true, false)
        {
            _slot = slot;
        }

        protected override IObj ContentPane()
        {
            // The slot counts as ready only once the refill counter is below zero. At 5 or at
            // exactly 0 it still waits; at -1 it is ready.
            var ready = _slot.SecondsToRefill.Map(v => v < 0);
            // The list is built once for each ContentPane call, as a plain list. Rows are not
            // added or removed if mission values change later.
            var missions = GameState.ListAll<SMission>()
                .Where(m => m.LibItem.StageId == _slot.LibItem.StageId && m.NumValue.Get() == 1)
                .ToList();
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                X.HDiv(ready.Not(), null, null, 0, 0, 0, 0, 12)[
                    Txt.Accent(L.Wnd.Slot.Wait),
                    X.Img("ui.timer"),
                    Txt.LargeTimer(_slot.SecondsToRefill.Map(v => L.Fixed(TimeFormat.Format(v))))
                ],
                X.Div(ready)[Txt.Accent(L.Wnd.Slot.Ready)],
                Area.Light()[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                        missions.Select(m => X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                            X.Img(m.AssetKey(AssetSize.Small)),
                            Txt.AccentLeft(m.Name(), 240),
                            WinBlock.FillSpacer(),
                            Btn.GreenOld(L.Btn.Tobattle, ready, () => RpcLock.StartMission(_slot.TypeId, m.TypeId), 160)
                        ]).ToArray()
                    ]
                ]
            ];
        }

        protected override L Title() => _slot.Name();

        protected override U Width() => 560;

        protected override U Height() => U.Content;
    }
}
