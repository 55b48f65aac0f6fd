/*
 * Drives the team, forge, quest and shop flows by tapping the shared UI scene. Each test then
 * checks the client's state and, in some cases, the test server's own counts. All tests are in the
 * "ui" collection, so they run one at a time on the one UiScene fixture that started the game.
 * Each test reads counts first, taps, waits with Settle for the server call's spinner to go, and
 * compares against those counts. Each test closes its windows at the end, and some put back state
 * they changed.
 */
using System.Collections.Generic;
using System.Linq;
using state;
using state.items;
using state.reject;
using state.utils;
using system.storage;
using ui.layout;
using ui.managers;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// The team, the forge, the quests and the buy windows, from the tap that opens them, against
    /// the server stand-in.
    /// </summary>
    [Collection("ui")]
    public class TeamAndQuestJobTests
    {
        public TeamAndQuestJobTests()
        {
            // xUnit builds a new instance for every test, so this runs before each one; a window
            // left open earlier would lie over the footer and take its taps.
            MWindow.PopAll();
        }

        [Fact]
        public void AHeroIsPutIntoTheTeamAndTakenOut()
        {
            // The team list is put back at the end, because storage and scene are shared by every
            // test in the collection.
            var saved = LocalStorage.Team.Get();
            // With an empty team, one tap on the to-team button must give exactly one member, so
            // team[0] is the hero just added.
            LocalStorage.Team.Set(new List<int>());
            MFooter.Navigation(NavigationKind.InMap);
            // One frame draws the footer that Navigation set up before its buttons are searched
            // for.
            UiScene.Frame();
            UiScene.Tap("T_NAV_TEAM");
            UiScene.Tap("T_BTN_HERO_TO_TEAM");
            var team = LocalStorage.Team.Get();
            Assert.Single(team);
            Assert.True(GameState.OfTypeId<SHero>(team[0]).IsInTeam.Get());
            UiScene.Tap("T_BTN_HERO_FROM_TEAM");
            Assert.Empty(LocalStorage.Team.Get());
            // Once the team is empty, the from-team button must no longer show.
            Assert.DoesNotContain("T_BTN_HERO_FROM_TEAM", UiScene.Texts());
            MWindow.PopAll();
            LocalStorage.Team.Set(saved);
        }

        [Fact]
        public void AnItemIsPutOnAHeroAndTakenOff()
        {
            // Hero 201 must start with slot 1 empty; spare keeps every hero item's count keyed by
            // the item, so whichever item the equip picks can be checked.
            var gunner = GameState.OfTypeId<SHero>(201);
            var spare = GameState.ListAll<SHeroItem>().ToDictionary(i => i, i => i.NumValue.Get());
            Assert.Null(gunner.Slots[1].Item.Get());
            MFooter.Navigation(NavigationKind.InMap);
            UiScene.Frame();
            UiScene.Tap("T_NAV_TEAM");
            UiScene.Tap("hero.gunner.normal");
            UiScene.Tap("T_BTN_EQUIP_ON");
            UiScene.Settle();
            var item = gunner.Slots[1].Item.Get();
            Assert.Equal(1, item.LibItem.Slot);
            Assert.Contains(201, item.UsedForHeroes);
            // Equipping takes one copy off the stack: an item held 3 times must now read 2, and
            // taking it off brings it back to 3.
            Assert.Equal(spare[item] - 1, item.NumValue.Get());
            UiScene.Tap("T_BTN_EQUIP_OFF");
            UiScene.Settle();
            Assert.Null(gunner.Slots[1].Item.Get());
            Assert.DoesNotContain(201, item.UsedForHeroes);
            Assert.Equal(spare[item], item.NumValue.Get());
            MWindow.PopAll();
        }

        [Fact]
        public void APairIsCraftedWithRubiesIntoTheNextLevel()
        {
            // The forge turns two copies of item 302 into one of 303 for the level-1 ruby price
            // from the settings.
            var coat = GameState.OfTypeId<SHeroItem>(302);
            var coat2 = GameState.OfTypeId<SHeroItem>(303);
            int copies = coat.NumValue.Get(), made = coat2.NumValue.Get(), rubies = Pm.Ruby.NumValue.Get();
            var price = GameState.LibSettings.HeroItemUpgrade.First(u => u.Level == 1).Ruby;
            Assert.True(copies >= 2);
            MWindow.WhereToGet(new RejectEntry(coat2, 1));
            UiScene.Frame();
            UiScene.Tap("T_BTN_EQUIP_FORGE");
            // The forge must show 2/2 for the pair the craft needs.
            Assert.Contains("2/2", UiScene.Texts());
            // Index 1 taps the second shown object with this label, not the first.
            UiScene.Tap("T_BTN_EQUIP_CRAFT", 1);
            UiScene.Settle();
            Assert.Equal(copies - 2, coat.NumValue.Get());
            Assert.Equal(made + 1, coat2.NumValue.Get());
            Assert.Equal(rubies - price, Pm.Ruby.NumValue.Get());
            // The server's own count for 302 must match the client's, so the craft is checked on
            // both sides.
            Assert.Equal(copies - 2, UiScene.Server.Amount(302));
            Assert.Contains("T_WND_TITLE_AHOY_FORGE_SUCCESS", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void AReadyDailyQuestIsFarmed()
        {
            var daily = GameState.DailyQuestState;
            // First throws unless some daily quest already waits in REWARD_READY.
            var quest = daily.Quests.Get().First(q => q.State == SQuest.REWARD_READY);
            var points = daily.Points.Get();
            MFooter.Navigation(NavigationKind.InMap);
            UiScene.Frame();
            UiScene.Tap("T_NAV_QUESTS");
            UiScene.Tap("T_BTN_QUEST_TAKE");
            UiScene.Settle();
            // Points grow by the quest's points: 40 held and a quest worth 10 must give 50.
            Assert.Equal(points + quest.Points, daily.Points.Get());
            Assert.Equal(SQuest.COMPLETED, daily.Quests.Get().First(q => q.Id == quest.Id).State);
            Assert.Contains("T_WND_TITLE_CONGRATULATION", UiScene.Texts());
            MWindow.PopAll();
        }

        /// <summary>The client's rubies, set the way a reply's state part sets them.</summary>
        private static void SetRubies(int amount)
        {
            // The current notification flag is sent back in the same state message, so setting
            // rubies leaves it as it was.
            var notify = GameState.Notifications.Get() ? "true" : "false";
            // Item type 2 is the rubies here, the same id the food test reads with
            // Server.Amount(2).
            GameState.UpdateState(JSON.Parse("{\"id\": " + LocalStorage.UserId + ", \"items\": [{\"typeId\": 2, \"amount\": " + amount +
                                              "}], \"objects\": [], \"notifications\": {\"global\": " + notify + "}}"));
        }

        [Fact]
        public void FoodIsBoughtWithRubiesAndRefusedWhenTheyAreShort()
        {
            var lot = GameState.LibSettings.FoodBuyCost.Lots[0];
            int rubies = Pm.Ruby.NumValue.Get(), food = Pm.Food.NumValue.Get();
            MHeader.Default();
            UiScene.Frame();
            // Index 0 is the first plus button in the header, the one that opens the food
            // purchase.
            UiScene.Tap("ui.btn.plus", 0);
            UiScene.Tap("T_BTN_FOOD_BUY");
            UiScene.Settle();
            Assert.Equal(rubies - lot.Cost[0].Amount, Pm.Ruby.NumValue.Get());
            // The range lets food read the lot's amount or one more between the two reads.
            Assert.InRange(Pm.Food.NumValue.Get() - food, lot.FoodAmount, lot.FoodAmount + 1);
            Assert.Contains("T_WNS_LAWKA_PURCHASED", UiScene.Texts());
            MWindow.PopAll();

            // The count is read again after the purchase, for the refusal check and to be
            // restored.
            rubies = Pm.Ruby.NumValue.Get();
            // One ruby short of the price: a cost of 50 leaves 49 on the client.
            SetRubies(lot.Cost[0].Amount - 1);
            UiScene.Tap("ui.btn.plus", 0);
            UiScene.Tap("T_BTN_FOOD_BUY");
            Assert.Contains("T_NOTIFY_NO_RUBIES", UiScene.Texts());
            // The server still holds the count from before the client was lowered, so the refused
            // buy spent nothing there.
            Assert.Equal(rubies, UiScene.Server.Amount(2));
            MWindow.PopAll();
            // The client gets the server's count back, so later tests see real rubies.
            SetRubies(rubies);
        }
        [Fact]
        public void AFreeLootBoxIsOpenedFromTheShop()
        {
            // The first loot box must have a free open left.
            var box = GameState.LootboxState.Items[0];
            var amount = box.Amount.Get();
            Assert.True(amount > 0);
            MFooter.Navigation(NavigationKind.InMap);
            UiScene.Frame();
            UiScene.Tap("T_NAV_SHOP");
            UiScene.Settle();
            UiScene.Tap("T_TAB_SHOP_LOOTBOXES");
            UiScene.Tap("T_BTN_FREE");
            UiScene.Settle();
            Assert.Equal(amount - 1, box.Amount.Get());
            // The timer shows only once the last free box is used: 1 becomes 0 and gives true,
            // while 3 becoming 2 gives false.
            Assert.Equal(amount == 1, box.ShowTimer.Get());
            Assert.Contains("T_WND_TITLE_CONGRATULATION", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void APaidRubyPackGivesItsRubies()
        {
            // The first available billing offer is the pack bought through its price label.
            var pack = system.Billing.Instance.GetAvailableBillings()[0].ServerBilling;
            var rubies = Pm.Ruby.NumValue.Get();
            // Purchases succeed only while the store is set to paid; it is reset right after the
            // buy settles.
            UnityEngine.Purchasing.Store.SetPaid(true);
            MHeader.Default();
            UiScene.Frame();
            UiScene.Tap("ui.btn.plus", 2);
            // The shop's short content follows its title from the frame's top.
            Assert.True(UiScene.Where("ui.lawka.frame").y > UiScene.Where("ui.frame.popup").y);
            UiScene.Tap("5 USD");
            UiScene.Settle();
            UnityEngine.Purchasing.Store.SetPaid(false);
            // A multiplied pack gives its multiplied amount, and any other pack gives its reward
            // amount.
            Assert.Equal(rubies + (pack.Multiplied ? pack.MultipliedAmount : pack.RewardAmount), Pm.Ruby.NumValue.Get());
            Assert.Contains("T_WNS_LAWKA_PURCHASED", UiScene.Texts());
            MWindow.PopAll();
        }
    }
}
