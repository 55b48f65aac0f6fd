using state;
using state.items;
using state.utils;
using ui.managers;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// The screens and windows outside the battle, through the started game and taps on what they
    /// show, against the server stand-in.
    /// </summary>
    [Collection("ui")]
    public class ScreenJobTests
    {
        public ScreenJobTests()
        {
            MWindow.PopAll();
        }

        [Fact]
        public void TheFirstScreenShowsTheMapTheResourcesAndTheNavigation()
        {
            MMain.StageMap();
            MHeader.Default();
            MFooter.Navigation(global::ui.layout.NavigationKind.InMap);
            // Gold and rubies count up to their values.
            UiScene.RunUntil(() => UiScene.Texts().Contains(Pm.Gold.NumValue.Get().ToString()));
            var texts = UiScene.Texts();
            Assert.Contains(Pm.Ruby.NumValue.Get().ToString(), texts);
            Assert.Contains("T_ITEM_100_NAME", texts);
            Assert.Contains("T_NAV_VILLAGE", texts);

            UiScene.Tap("T_NAV_VILLAGE");
            Assert.Contains("T_NAV_MAP", UiScene.Texts());
            UiScene.Tap("T_NAV_MAP");
            Assert.Contains("T_ITEM_100_NAME", UiScene.Texts());
        }

        [Fact]
        public void ALockedStageIsRestoredWithItsFragments()
        {
            var stage = GameState.OfTypeId<SStage>(100);
            var fragments = GameState.OfTypeId(120).NumValue.Get();
            Assert.False(stage.IsUnlocked());
            MMain.StageMap();
            UiScene.Frame();
            UiScene.Tap("stage.bay.normal");
            Assert.Equal(1, MWindow.Count);
            UiScene.Tap("T_BTN_STAGE_RESTORE");
            UiScene.Settle();
            Assert.True(stage.IsUnlocked());
            Assert.Equal(fragments - 5, GameState.OfTypeId(120).NumValue.Get());
            Assert.Equal(0, MWindow.Count);
            Assert.Equal(1, UiScene.Drawn("mission.map.back.100"));
        }

        [Fact]
        public void AShopLotIsBoughtForGold()
        {
            var gold = Pm.Gold.NumValue.Get();
            var saber = GameState.OfTypeId<SHeroItem>(300).NumValue.Get();
            MFooter.Navigation(global::ui.layout.NavigationKind.InMap);
            UiScene.Frame();
            UiScene.Tap("T_NAV_SHOP");
            UiScene.Settle();
            UiScene.Tap("800");
            UiScene.Settle();
            Assert.Equal(gold - 800, Pm.Gold.NumValue.Get());
            Assert.Equal(saber + 1, GameState.OfTypeId<SHeroItem>(300).NumValue.Get());
            Assert.Contains("T_BTN_SHOP_SOLD", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void ABusinessIsCollectedFromItsWindow()
        {
            var gold = Pm.Gold.NumValue.Get();
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.map.business");
            Assert.Equal(1, MWindow.Count);
            UiScene.Tap("T_BTN_BUSINESS_COLLECT");
            UiScene.Settle();
            Assert.Equal(gold + 50, Pm.Gold.NumValue.Get());
            Assert.False(Gs.Business.GetForStage(100).CanFarm.Get());
            MWindow.PopAll();
        }

        [Fact]
        public void TheRaidWindowShowsItsRatingTab()
        {
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.map.raid");
            UiScene.Settle();
            Assert.Contains("T_TAB_RAID_RATING", UiScene.Texts());
            UiScene.Tap("T_TAB_RAID_RATING");
            UiScene.Settle();
            var texts = UiScene.Texts();
            Assert.Contains("Blackbeard", texts);
            Assert.Contains("1100", texts);
            MWindow.PopAll();
            UiScene.Frame();
            Assert.DoesNotContain("Blackbeard", UiScene.Texts());
        }

        [Fact]
        public void ARubyPurchaseIsRefusedByTheStore()
        {
            var rubies = Pm.Ruby.NumValue.Get();
            MHeader.Default();
            UiScene.Frame();
            UiScene.Tap("ui.btn.plus", 2);
            UiScene.Tap("5 USD");
            UiScene.Settle();
            Assert.Contains("T_NOTIFY_BILLING_UNSUCCESSFUL", UiScene.Texts());
            Assert.Equal(rubies, Pm.Ruby.NumValue.Get());
            MWindow.PopAll();
        }
    }
}
