/*
 * Builds the tabbed shop window. It has a resource shop grid, a lootbox grid and, only when a
 * promo can be shown, a promo grid. Each grid is a three-column scrolling list of framed cards
 * built by a per-item helper. Cards bind their visibility, counts and timers to observable state
 * values. Selecting a tab also triggers side effects on shop and promo state.
 */
using System.Linq;
using system.localization;
using state;
using state.assetkey;
using state.lootbox;
using state.promo;
using state.shop;
using ui.layout.resource;
using ui.layout.utils;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows
{
   public class ShopWnd : TabbedWindow
   {
      public ShopWnd() : base(true)
      {
         
      }
      
      protected override double TabWidth()
      {
         return 160;
      }

      protected override int Width()
      {
         return 704;
      }
   
      protected override int Height()
      {
         return 810;
      }

      protected override L Title()
      {
         return L.Wnd.Title.Shop;
      }
   
      /// <summary>
      /// Tab indices follow the order of the AddTab calls. Resources is 0 and Lootboxes is 1. Promo
      /// becomes 2 only if at least one non-hidden promo currently has Show true. The check runs
      /// when tabs are made, so a promo that becomes visible later adds no tab here.
      /// </summary>
      protected override void MakeTabs()
      {
         AddTab(L.Tab.Shop.Resources, ShopResources);
         AddTab(L.Tab.Shop.Lootboxes, ShopLootboxes, GameState.LootboxState.LootboxMarker);
         if (GameState.ListPromos().Any(p => p.LibItem.PromoType != "hidden" && p.Show.Get()))
            AddTab(L.Tab.Shop.Promo, ShopPromos, PromoManager.PromoMarker);
      }

      /// <summary>
      /// Index 0 invalidates the resource shop so its items are reloaded. Index 2 marks promos as
      /// viewed. Index 2 can only be selected when MakeTabs added the promo tab.
      /// </summary>
      protected override void SelectTab(int index)
      {
         if (index == 0)
            Gs.Shop.Invalidate();
         if (index == 2)
            PromoManager.View();
      }
      
      /// <summary>
      /// Cards are sorted by LibItem.Order. Below the grid, a live timer shows Gs.Shop.ExpiresIn,
      /// and a refresh button calls Gs.Shop.Refresh with its gem price bound to UpdateCost.
      /// </summary>
      private static IObj ShopResources()
      {
         return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12, null, 1, 1, 1, null)[
            X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
               X.GridDiv(U.Parent, U.Content, 3, 204, 256, 0, 0, 0, 0, 12, 12, Anchor.LeftMiddle)[Gs.Shop.Items.Values.OrderBy(i => i.LibItem.Order).Select(ShopItem).ToArray()]
            ],
            WinBlock.Spacer(8),
            X.HDiv(null, null, 0, 0, 0, 0, 8, null, 1, null)[
               Txt.Accent(L.Wnd.Arena.Refresh.Rating),
               X.Img("ui.timer", null, null, 0, 1),
               Txt.LargeTimer(Gs.Shop.ExpiresIn.Map(v => L.Fixed(TimeFormat.Format(v))))
            ],
            WinBlock.Spacer(8),
            X.BtnSliced("splash.btn.green", Gs.Shop.Refresh, 240, null, 0, 0, 0, 4, null, 1, 1, 1, 10, null, true)[
               X.HDiv(U.Parent, null, 0, 0, 0, 0, 8, null, 1, null)[
                  Txt.BtnGreen(L.Btn.Arena.Refresh),
                  X.Img("res.gem.tiny", null, null, 0, 1),
                  Txt.BtnGreen(Gs.Shop.UpdateCost.CastToT())
               ]
            ]
         ];
      }
   
      /// <summary>
      /// Lootboxes keep the order they have in LootboxState.Items. Each card's button comes from
      /// the lootbox itself.
      /// </summary>
      private static IObj ShopLootboxes()
      {
         return X.Div(U.Parent, U.Parent, 12, 12, 12, 12, null, 1, 1, 1, null)[
            X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
               X.GridDiv(U.Parent, U.Content, 3, 204, 256, 0, 0, 0, 0, 12, 12, Anchor.LeftMiddle)[GameState.LootboxState.Items.Select(Lootbox).ToArray()]
            ]
         ];
      }
      
      /// <summary>
      /// Hidden promos are filtered out here. Other promos stay in the grid, and each card's frame
      /// hides itself through item.Show.
      /// </summary>
      private static IObj ShopPromos()
      {
         return X.Div(U.Parent, U.Parent, 12, 12, 12, 12, null, 1, 1, 1, null)[
            X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
               X.GridDiv(U.Parent, U.Content, 3, 204, 256, 0, 0, 0, 0, 12, 12, Anchor.LeftMiddle)[GameState.ListPromos().Where(p=> p.LibItem.PromoType != "hidden").Select(Promo).ToArray()]
            ]
         ];
      }
      
      /// <summary>
      /// Only the first reward and the first cost entry are shown. The buy button is bound to
      /// Amount &gt; 0 and the sold plate to Amount == 0. For any non-negative stock exactly one of
      /// them is visible. At stock 0 the card shows sold with no buy button.
      /// </summary>
      private static IObj ShopItem(SShopItem item)
      {
         return X.ImgSliced("ui.lawka.frame", item.Show, 200, U.Content, 0, 0, 0, 0, null, 1, null)[
            X.VDiv(null, null, 0, 0, 16, 12, 4, null, 1, 1, 1, null)[
               Frame.Shop(item.LibItem.Reward[0].TypeId),
               X.Img("ui.lawka.ribbon", null, null, 0, 1)[
                  Txt.Accent(L.Wnd.Lawka.Amount(item.LibItem.Reward[0].Amount)),
                  X.ImgFixed("coregame.bag", null, null, 0, 0, 8, 0, Anchor.RightMiddle, null, 0, -4, 1, 1, 0, 1, null)[
                     Txt.CoreAttr(item.Amount.CastToT(), 1)
                  ]
               ],
               X.BtnSliced("splash.btn.green", item.Amount.Map(v => v > 0), item.Buy, 176, null, 0, 0, 0, 4, null, 1, 1, 1, 1, null, true)[
                  X.HDiv(U.Parent, null, 0, 0, 0, 0, 4, null, 1, null)[
                     X.Img(GameState.OfTypeId(item.LibItem.Cost[0].TypeId).AssetKey(AssetSize.Tiny), null, null, 0, 1),
                     Txt.BtnGreen(item.LibItem.Cost[0].Amount)
                  ]
               ],
               X.ImgSliced("ui.btn.dark", item.Amount.Map(v => v == 0), 176, null, 0, 0, 0, 4, null, 1, null)[Txt.BtnDisabled(L.Btn.Shop.Sold)]
            ]
         ];
      }
      
      /// <summary>
      /// The preview lists reward type ids gathered across all reward sets, with duplicates removed
      /// and sorted ascending. For example, sets {3,1} and {1,5} give [1,3,5]. The ribbon shows
      /// either an amount of 1 or the refill timer, switched by ShowTimer and its negation.
      /// </summary>
      private static IObj Lootbox(SLootBox lootbox)
      {
         return X.ImgSliced("ui.lawka.frame", 200, U.Content, 0, 0, 0, 0, null, 1, 1, 1, null)[
            X.VDiv(null, null, 0, 0, 16, 12, 4, null, 1, 1, 1, null)[
               X.Btn(lootbox.LibItem.AssetKey, () => MWindow.LootboxPreview(lootbox.LibItem.Rewards.SelectMany(r => r.Reward).Select(r => r.TypeId).Distinct().OrderBy(r => r).ToList(), lootbox.LibItem.TypeId), null, null, 0, 0, 0, 0, null, 1, "[Btn]", 1, false)[
                  X.ImgFixed("ui.marker.info", null, null, 0, 0, 0, 0, Anchor.LeftTop, null, 0, 0, 1, 1, 0, 1, null)
               ],
               X.Img("ui.lawka.ribbon", null, null, 0, 1)[
                  X.Div(lootbox.ShowTimer.Not(), null, null, 0, 0, 0, 0, null, 1, 1, 1, null)[
                     Txt.Accent(L.Wnd.Lawka.Amount(1))
                  ],
                  X.HDiv(lootbox.ShowTimer, null, null, 0, 0, 0, 0, 12, null, 1, null)[
                     X.Img("ui.timer", null, null, 0, 1),
                     Txt.Accent(lootbox.TimeToRefill.Map(v =>L.Fixed(TimeFormat.Format(v))))
                  ]
               ],
               lootbox.GetButton()
            ]
         ];
      }
      
      /// <summary>
      /// The icon tooltip and timer come from the promo. The details button opens the promo
      /// whatever its state.
      /// </summary>
      private static IObj Promo(PromoState item)
      {
         return X.ImgSliced("ui.lawka.frame", item.Show, 200, U.Content, 0, 0, 0, 0, null, 1, null)[
            X.VDiv(null, null, 0, 0, 16, 12, 4, null, 1, 1, 1, null)[
               X.Img("ui.frame.ability", null, null, 0, 2)[X.Img(item.LibItem.StoreIconAssetKey, null, null, 0, -1).WithTooltip(L.Wnd.Title.Promo(item.LibItem.TypeId), 100)],
               X.Img("ui.lawka.ribbon", null, null, 0, 1)[
                  X.HDiv(null, null, 0, 0, 0, 0, 12, null, 1, null)[
                     X.Img("ui.timer", null, null, 0, 1),
                     Txt.Accent(item.Timer) 
                  ]
               ],
               Btn.AlwaysGreen(L.Btn.Shop.Promo.Details, item.ShowPromo, 176)
            ]
         ];
      }
   }
}
