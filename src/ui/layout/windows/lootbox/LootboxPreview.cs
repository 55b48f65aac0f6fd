/*
 * Popup that previews the possible rewards of a lootbox as a grid of item frames with tooltips,
 * titled from the lootbox id. Each reward type id is resolved through game state when the content
 * is built, in list order.
 */
using System.Collections.Generic;
using System.Linq;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.support;
using UnityEngine;

namespace ui.layout.windows.lootbox {
  public class LootboxPreview : SimplePopupBase {
    private readonly List<int> _rewards;
    private readonly int _id;
    
    public LootboxPreview(List<int> rewards, int id) : base(true, false) {
      _rewards = rewards;
      _id = id;
    }

    /// <summary>
    /// The grid numbers fit together: six 64-wide cells plus five 12-wide gaps make 6 × 64 + 5 × 12
    /// = 444. The grid height follows the content, so more rewards add rows.
    /// </summary>
    protected override ui.x.iface.IObj ContentPane() {
      return X.VDiv(
        U.Parent, U.Content, 12, 12,
        12, 12, 12).With(
        Txt.Accent(system.localization.L.Wnd.Lootbox.Content),
        Area.Light(null, null).With(
          X.GridDiv(444, U.Content, 6, 64, 64, 0, 0, 0, 0, 12, 12, Anchor.LeftTop).With(
            _rewards.Select(r => Frame.SmallWithTooltip(state.GameState.OfTypeId(r))).ToArray()
          )
        ),
        Btn.AlwaysGreen(system.localization.L.Btn.Ok, MWindow.Pop, 160)
      );
    }

    protected override system.localization.L Title() {
      // The title text is built from the lootbox id.
      return system.localization.L.Wnd.Title.Lootbox(_id);
    }

    protected override U Width() {
      return 520;
    }

    protected override U Height() {
      return U.Content;
    }
  }
}
