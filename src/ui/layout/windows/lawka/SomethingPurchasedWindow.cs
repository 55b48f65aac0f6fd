/*
 * Popup that confirms a purchase, showing the bought item's frame with tooltip, its name and the
 * amount, above an OK button. The item is looked up from the type id given to the constructor
 * whenever the content pane is built.
 */
using library.item.libraryItem.resultReward;
using ui.layout;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.support;
using UnityEngine;

namespace ui.layout.windows.lawka {
  public class SomethingPurchasedWindow : SimplePopupBase {
    private ResultReward _reward;
    private readonly int _typeId;
    private readonly int _amount;

    public SomethingPurchasedWindow(int typeId, int amount) : base(true, false) {
      _typeId = typeId;
      _amount = amount;
    }

    protected override ui.x.iface.IObj ContentPane() {
      // The item is resolved from game state at build time, not when the window is constructed.
      var item = state.GameState.OfTypeId(_typeId);
      return X.VDiv(
        U.Parent, null, 12, 12,
        12, 12, 0).With(
        Txt.Accent(system.localization.L.Wns.Lawka.Purchased),
        WinBlock.Spacer(8),
        Area.Light(U.Parent, U.Content).With(
          X.HDiv(
            U.Parent, null,0, 0,
            0, 0, 12).With(
            Frame.SmallWithTooltip(item),
            Txt.AccentMultiline(item.Name(), U.Parent, U.Parent),
            Txt.Accent((system.localization.L) _amount))
        ),
        WinBlock.Spacer(12),
        Btn.AlwaysGreen(system.localization.L.Btn.Ok, () => {
          // OK closes this popup by popping the top window.
          MWindow.Pop();
        }, 160)
      );
    }

    protected override system.localization.L Title() {
      return system.localization.L.Wnd.Title.Congratulation;
    }

    /// <summary>
    /// Width is fixed at 520, and height follows the content.
    /// </summary>
    protected override U Width() {
      return 520;
    }

    protected override U Height() {
      return U.Content;
    }
  }
}
