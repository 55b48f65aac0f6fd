/*
 * Builds the store window that lists the purchasable billing items in a grid of up to three cards
 * per row. WindowContent reads the available billings from the billing singleton each time it
 * builds the content, then adds a horizontal row for each group of three items. Each card, built
 * by BillingItem, shows the price, marker and bonus badges, the reward amounts and a buy button.
 * The button starts a purchase using that item's store id.
 */
using System.Collections.Generic;
using library.root.billingItem;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine.Purchasing;

namespace ui.layout.windows.lawka {
  public class RubyLawkaWindow : UntabbedWindow {
    
    protected override int Width() {
      return 704;
    }

    protected override int Height() {
      return 682;
    }

    protected override system.localization.L Title() {
      return system.localization.L.Wnd.Title.Rubyshop;
    }

    protected override IObj WindowContent() {
      var content = X.VDiv(
        U.Parent, U.Content, 0, 0,
        16, 16, 16
      );
      List<system.StoreBillingItem> items = system.Billing.Instance.GetAvailableBillings();
      // Row count rounds up: 7 items give (7 + 2) / 3 = 3 rows, 6 give 2, and 0 items give no
      // rows, so the content stays empty.
      var rows = (items.Count + 2) / 3;
      for (var j = 0; j < rows; j++) {
        var row = X.HDiv(
          U.Parent, U.Content, 0, 0,
          0, 0,16
        );
        content.Add(row);
        for (var i = 0; i < 3; i++) {
          // Only the last row can be short: with 7 items, row 2 adds just index 6 and skips slots
          // 7 and 8.
          if (j * 3 + i < items.Count) {
            row.Add(BillingItem(items[j * 3 + i]));
          }
        }
      }
      return content;
    }

    private static IObj BillingItem(system.StoreBillingItem item) {
      var meta = item.StoreProduct.metadata;
      // The price is formatted with a grouped pattern under the invariant culture, so the
      // separators do not depend on device locale; 1234 becomes "1,234" followed by the currency
      // code.
      var title = meta.localizedPrice.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " " + item.StoreProduct.metadata.isoCurrencyCode;
      // The hot and hit badges share the same corner position and each gets a flag from the server
      // marker. The discount badge gets its flag from a positive bonus and shows text such as
      // "+15%". The top frame over the ribbon gets its flag from Multiplied and shows the plain
      // reward amount next to a strikeout image, while the accented multiplied amount always
      // shows.
      return X.ImgSliced(
        "ui.lawka.frame", 200, U.Content
      ).With(
        X.ImgFixed("ui.lawka.hot", Ext.Bool(item.ServerBilling.EnumMarker == BillingItemMarker.Hot), 
          null, null, 0, 0, 0, 0, Anchor.LeftTop, null, -4, 13),
        X.ImgFixed("ui.lawka.hit", Ext.Bool(item.ServerBilling.EnumMarker == BillingItemMarker.Hit), 
          null, null, 0, 0, 0, 0, Anchor.LeftTop, null, -4, 13),
        X.ImgFixed("ui.lawka.discount", Ext.Bool(item.ServerBilling.Bonus > 0), 
          null, null, 0, 0, 0, 10, Anchor.RightTop, Anchor.Middle, -12, -2).With(
          Txt.HeaderPlayerLvl(system.localization.L.Fixed("+" + item.ServerBilling.Bonus + "%"))),
        X.VDiv(
          null, null, 0, 0, 16, 12, 4).With(
          X.Img(
            "ui.frame.ability").With(
            X.Img(item.ServerBilling.AssetKey)),
          X.Img("ui.lawka.ribbon", null, null, 0, 3).With(
            X.ImgFixed("ui.lawka.topframe",
              Ext.Bool(item.ServerBilling.Multiplied), 
              null, null, 0, 0, 0, 10, 
              null, Anchor.MiddleTop, 0, -36, 1, 1, 0, 1).With(
              X.ImgFixed("ui.lawka.strikeout"),
              Txt.AhoySmall(system.localization.L.Fixed(item.ServerBilling.RewardAmount.ToString()))
            ),
            Txt.Accent(system.localization.L.Fixed(item.ServerBilling.MultipliedAmount.ToString()))),
          Btn.BillingBtn(title, () => {
            // The lambda captures this card's item, so each button purchases its own store id.
            system.Billing.Instance.Purchase(item.StoreId);
          }, 176)
        )
      );
    }
  }
}
