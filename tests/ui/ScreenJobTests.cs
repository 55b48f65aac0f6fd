/*
 * Plays the game's screens outside battle through UiScene. It opens screens with the MMain,
 * MHeader and MFooter managers, taps elements found by their text keys or object names, and checks
 * game state read through Pm, Gs and GameState after the server's replies. Texts appear as
 * localisation keys such as T_NAV_MAP, so the assertions match keys rather than words. RunUntil
 * runs frames until its condition holds, and Settle is called before state changed by a tap is
 * read. One test swaps a handler in Rpcs.Methods and puts it back within the test.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using state;
using state.items;
using state.utils;
using system.storage;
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
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts by closing any windows an
        /// earlier test left open.
        /// </summary>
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

            // Tapping the village button swaps the navigation so the map button shows, and tapping
            // that brings the map's item name back.
            UiScene.Tap("T_NAV_VILLAGE");
            Assert.Contains("T_NAV_MAP", UiScene.Texts());
            UiScene.Tap("T_NAV_MAP");
            Assert.Contains("T_ITEM_100_NAME", UiScene.Texts());
        }

        [Fact]
        public void ALockedStageIsRestoredWithItsFragments()
        {
            // Stage 100 starts locked. Restoring it from its window costs 5 of item 120, closes
            // the window, and draws one object named mission.map.back.100.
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
            // The lot is tapped by its price text. Buying it takes 800 gold, adds one of item 300,
            // and marks the lot as sold.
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
            // The region's business pays 50 gold and reports that it cannot be collected again
            // right after.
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
            // The server gives Blackbeard's row a crest and the player's row none.
            var top = Rpcs.Methods["raidBossTop"];
            // The wrapper calls the saved handler and edits the emblem of the first two rows in
            // its reply.
            Rpcs.Methods["raidBossTop"] = (p, u) =>
            {
                var reply = top(p, u);
                reply["top"][0]["emblem"] = "4";
                reply["top"][1]["emblem"] = "";
                return reply;
            };
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.map.raid");
            UiScene.Settle();
            Assert.Contains("T_TAB_RAID_RATING", UiScene.Texts());
            UiScene.Tap("T_TAB_RAID_RATING");
            UiScene.Settle();
            // The saved handler is put back before the assertions, so a failed assertion cannot
            // leave the wrapper in place for later tests.
            Rpcs.Methods["raidBossTop"] = top;
            var texts = UiScene.Texts();
            Assert.Contains("Blackbeard", texts);
            Assert.Contains("1100", texts);
            // The first row's emblem "4" draws exactly one clan.crest.4, and no clan.crest.0 is
            // drawn.
            Assert.Equal(1, UiScene.Drawn("clan.crest.4"));
            Assert.Equal(0, UiScene.Drawn("clan.crest.0"));
            MWindow.PopAll();
            // Once the windows close and a frame passes, the rating rows' texts are gone.
            UiScene.Frame();
            Assert.DoesNotContain("Blackbeard", UiScene.Texts());
        }

        [Fact]
        public void ARaidTeamPickedFromTheMainTeamLeavesTheMainTeam()
        {
            var team = LocalStorage.Team.Get().ToList();
            LocalStorage.RaidTeam = new List<int> { -1 };
            Gs.Raid[700].OpenRaid();
            // The raid window is ready when it is the only window and the overlay has stopped
            // spinning.
            UiScene.RunUntil(() => MWindow.Count == 1 && !MOverlay.IsSpinning);
            UiScene.Tap("T_BTN_RAID_ATTACK");
            // A tap on the portrait's upper half, as the next one's level bar, long with text keys, lies over the lower.
            var at = UiScene.Where("hero.captain.normal");
            // Where gives the engine's y, which points up, while Tap takes y down. So -at.y is the
            // portrait's centre, and subtracting 30 moves the tap 30 units up onto its upper half.
            UiScene.Tap(at.x, -at.y - 30);
            // Hero 200's temporary mark ends opposite to its membership in the main team, while
            // the stored main team stays unchanged.
            Assert.NotEqual(team.Contains(200), GameState.OfTypeId<SHero>(200).TempTeamMark.Get());
            Assert.Equal(team, LocalStorage.Team.Get());
            MWindow.PopAll();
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
            // The refused purchase shows the billing notice and leaves the ruby count as it was.
            Assert.Contains("T_NOTIFY_BILLING_UNSUCCESSFUL", UiScene.Texts());
            Assert.Equal(rubies, Pm.Ruby.NumValue.Get());
            MWindow.PopAll();
        }
    }
}
