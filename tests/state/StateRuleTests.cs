/*
 * Checks the rules behind the client state by feeding GameState.UpdateState hand-made snapshots
 * and reading the resulting properties, markers and windows. Resync then fetches the real user
 * state from the server and applies it over the hand-made values, so each test that edits the
 * state leaves it as the server holds it. Other tests build single state items straight from
 * library JSON, or drive the tutorial runner and local storage through the running UI. Times are
 * written relative to Now, the server clock in seconds, so refill and expiry checks allow a second
 * or two of frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Loader;
using api;
using Game.Tests.ui;
using library.item.libraryItem;
using library.tutorialItem;
using state;
using state.checker;
using state.items;
using state.reject;
using state.utils;
using system.storage;
using tutor;
using tutor.runner;
using tutor.tag;
using ui;
using ui.q.types;
using ui.managers;
using ui.scene;
using ui.x;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.state
{
    /// <summary>
    /// The rules the client state rests on. A test that changes the state by hand reads the
    /// server's state back at its end.
    /// </summary>
    [Collection("ui")]
    public class StateRuleTests
    {
        private static int Now => Ticker.ServerClock.Get();

        /// <summary>Reads the player's whole state from the server again.</summary>
        private static void Resync()
        {
            var done = false;
            // Sends an authenticated userState query with an empty body and passes the reply
            // through unchanged. The frames are run until the reply's data has been applied.
            Phoenix.AddAuthQuery(new JSONObject(), "userState", n => n, reply =>
            {
                GameState.UpdateState(reply["data"]);
                done = true;
            }, e => { }, 0);
            UiScene.RunUntil(() => done);
        }

        [Fact]
        public void ASnapshotSetsEachItemKindAndObjectAndSkipsUnknownIds()
        {
            // Each entry sets one item kind or object. Type 99999 has no library item and is
            // passed over without an error.
            GameState.UpdateState(JSON.Parse(@"{""id"": 1, ""name"": ""Bob"", ""notifications"": {""global"": false},
                ""items"": [{""typeId"": 3, ""amount"": 777}, {""typeId"": 400, ""level"": 1},
                  {""typeId"": 201, ""level"": 2, ""xp"": 30, ""tier"": 1, ""slots"": [0, 302, 0, 0]},
                  {""typeId"": 302, ""amount"": 1}, {""typeId"": 102, ""completed"": 1},
                  {""typeId"": 500, ""progress"": 2, ""state"": 3}, {""typeId"": 100, ""unlocked"": 1},
                  {""typeId"": 110, ""difficulty"": 3, ""refillTimestamp"": " + (Now + 60) + @"},
                  {""typeId"": 211, ""level"": 2}, {""typeId"": 99999, ""amount"": 1}],
                ""objects"": [{""type"": ""videoReward"", ""coregame"": 2, ""missionBonus"": 1},
                  {""type"": ""lootBoxState"", ""lootBoxList"": [{""typeId"": 600, ""amount"": 0, ""refillTimestamp"": " + (Now + 100) + @"}]},
                  {""type"": ""clanHelp"", ""data"": {""sent"": 1, ""received"": 4, ""canFarm"": true}},
                  {""type"": ""userArena"", ""place"": 3, ""points"": 9, ""tournamentEndTimestamp"": " + (Now - 1) + @",
                    ""reward"": [{""typeId"": 3, ""amount"": 5}], ""rewardFarmed"": false, ""shop"": []},
                  {""type"": ""dailyQuests"", ""points"": 25, ""quests"": [],
                    ""chests"": [{""points"": 20, ""opened"": false}, {""points"": 20, ""opened"": true}, {""points"": 50}],
                    ""bonus"": {""day"": 2, ""canFarm"": true}}]}"));
            UiScene.Frame();

            Assert.Equal(777, Pm.Gold.NumValue.Get());
            Assert.Equal(1, GameState.OfTypeId(400).NumValue.Get());
            var hero = GameState.OfTypeId<SHero>(201);
            Assert.Equal(30, hero.Level.Xp.Get());
            var coat = GameState.OfTypeId<SHeroItem>(302);
            // Slot index 1 of hero 201 holds coat 302. The coat then counts one spare and one worn
            // copy, 2 in all.
            Assert.Same(coat, hero.Slots[1].Item.Get());
            Assert.Equal(new[] {201}, coat.UsedForHeroes);
            Assert.Equal(2, coat.TotalAmount);
            // A repeatable mission stays open once done.
            Assert.True(GameState.OfTypeId<SMission>(102).IsAvailable());
            Assert.True(GameState.OfTypeId<SQuest>(500).ShowReadyMarker.Get());
            Assert.True(GameState.OfTypeId<SStage>(100).IsUnlocked());
            var slot = GameState.OfTypeId<SStageSlot>(110);
            Assert.Equal(3, slot.Difficulty.Get());
            // The refill was set 60 seconds ahead, less the frames already run.
            Assert.InRange(slot.SecondsToRefill.Get(), 58, 60);
            Assert.Equal(2, GameState.OfTypeId(211).NumValue.Get());
            Assert.Equal(2, global::state.video.Video.AvailableCoregame.Get());
            Assert.True(GameState.LootboxState.Items[0].ShowTimer.Get());
            Assert.True(Gs.ClanHelp.Marker.Get());
            Assert.True(GameState.ArenaState.RewardMarker.Get());
            Assert.True(GameState.ArenaState.TournamentExpired());
            // 25 points reach the 20 of the first two chests, but only the unopened first one
            // glows. The 50-point chest is out of reach.
            Assert.True(GameState.DailyQuestState.Chest1Glow.Get());
            Assert.False(GameState.DailyQuestState.Chest2Glow.Get());
            Assert.False(GameState.DailyQuestState.Chest3Glow.Get());
            Assert.True(GameState.DailyBonusState.CanFarm.Get());
            Assert.Equal("Bob", GameState.Name.Get());
            Assert.False(GameState.Notifications.Get());
            // The skill's new level opens its window.
            Assert.Equal(1, MWindow.Count);
            MWindow.PopAll();

            // After the server state is applied, the hand-set coat is no longer worn and gold is
            // back to the server's amount.
            Resync();
            Assert.Empty(coat.UsedForHeroes);
            Assert.Equal(UiScene.Server.Amount(3), Pm.Gold.NumValue.Get());
        }

        [Fact]
        public void AMissionThatIsNotRepeatableIsOpenUntilItIsDone()
        {
            // A mission whose library item has no repeat flag. It is open at first and, once
            // completed, is neither open nor locked.
            var once = new SMission(new LibraryItemMission(JSON.Parse(@"{""type"": ""mission"", ""typeId"": 9003, ""stageId"": 100,
                ""requirements"": {""sub"": [{""type"": ""fixed"", ""typeId"": 101, ""amount"": 1}]}}")));
            Assert.True(once.IsAvailable());
            once.UpdateFromJson(JSON.Parse(@"{""completed"": 1}"));
            Assert.False(once.IsAvailable() || once.IsLocked());
        }

        [Fact]
        public void AHeroWithoutTiersGetsItsMightWithNoSkill()
        {
            var fake = new SHero(new LibraryItemHero(JSON.Parse(@"{""type"": ""hero"", ""typeId"": 9004, ""heroPirateClass"": ""warrior"",
                ""attributes"": {""str"": 10, ""sta"": 10, ""agl"": 5}, ""levels"": [{""level"": 1, ""experience"": 0}]}")));
            // The library item is set up before the level and slots are applied.
            fake.InitLibItem();
            fake.UpdateFromJson(JSON.Parse(@"{""level"": 1, ""slots"": [0, 0, 0, 0]}"));
            // 1 + 0.16 * 275 health + 0.5 * 1 attack + 100 * 0.043 + 120 * 0.032, rounded up, and no skill.
            Assert.Equal(54, fake.Might.Get());
        }

        [Fact]
        public void TheCraftWarningNamesOnlyTheHeroesWhoseCopiesAreTaken()
        {
            // One spare coat and two worn: a pair takes the spare one and the captain's (the lower id).
            GameState.UpdateState(JSON.Parse(@"{""items"": [{""typeId"": 302, ""amount"": 1},
                {""typeId"": 200, ""level"": 1, ""slots"": [300, 302, 0, 0]}, {""typeId"": 201, ""level"": 1, ""slots"": [0, 302, 0, 0]}]}"));
            // The forge check runs on coat 302. Only the captain's portrait is drawn in the
            // warning, and the gunner's is not.
            GameState.Forge.PickItem(GameState.OfTypeId<SHeroItem>(302));
            GameState.Forge.CheckHeroes(false);
            UiScene.Frame();
            Assert.Contains("T_WND_EQUIP_WILLBETAKEN", UiScene.Texts());
            Assert.Equal(1, UiScene.Drawn("hero.captain.normal"));
            Assert.Equal(0, UiScene.Drawn("hero.gunner.normal"));
            MWindow.PopAll();
            Resync();
        }

        [Fact]
        public void FoodRegeneratesAPointPerPeriodUpToTheCapacity()
        {
            var food = GameState.OfTypeId<SRefillable>(33);
            // The numbers fit a 300-second period. 700 seconds hold two whole periods, which takes
            // 10 to 12, and 100 seconds into the third, which leaves about 200. Three frames let
            // the timer catch up first.
            GameState.UpdateState(JSON.Parse(@"{""items"": [{""typeId"": 33, ""amount"": 10, ""lastGenTimestamp"": " + (Now - 700) + "}]}"));
            UiScene.Frame();
            UiScene.Frame();
            UiScene.Frame();
            Assert.Equal(12, food.NumValue.Get());
            Assert.InRange(food.SecondsToNext.Get(), 198, 201);

            // At 60 the amount does not grow, even after 7000 seconds.
            GameState.UpdateState(JSON.Parse(@"{""items"": [{""typeId"": 33, ""amount"": 60, ""lastGenTimestamp"": " + (Now - 7000) + "}]}"));
            UiScene.Frame();
            UiScene.Frame();
            Assert.Equal(60, food.NumValue.Get());
            Resync();
        }

        [Fact]
        public void RequirementsCostsAndRejectsPickTheMostImportantShortage()
        {
            var second = GameState.OfTypeId<SMission>(102);
            var first = GameState.OfTypeId<SMission>(101);
            // The second mission's requirements pass exactly when the first has been done at least
            // once.
            Assert.Equal(first.NumValue.Get() >= 1, ReqChecker.CheckOk(second.LibItem.Requirements));

            var business = Gs.Business.GetForStage(100);
            var cost = business.LibItem.Levels.Single(l => l.Level == 2).UpgradeCost;
            // 999 gold blocks the level 2 upgrade and 1000 allows it, with nothing else changed.
            GameState.UpdateState(JSON.Parse(@"{""items"": [{""typeId"": 3, ""amount"": 999}, {""typeId"": 120, ""amount"": 1}]}"));
            UiScene.Frame();
            Assert.False(business.CanUpgrade.Get());
            var rejects = CostChecker.AsValue(cost);
            rejects.Add(new RejectEntry(GameState.OfTypeId(120), 5));
            // Among the cost's shortages and the added need for 5 of item 120, the main reject is
            // the item 120 entry.
            var main = RejectEntry.GetMainReject(rejects);
            Assert.Equal(120, main.Item.TypeId);
            Assert.Equal(5, main.Needed.GetSingleValue());

            GameState.UpdateState(JSON.Parse(@"{""items"": [{""typeId"": 3, ""amount"": 1000}]}"));
            UiScene.Frame();
            Assert.True(business.CanUpgrade.Get());
            // With enough gold the cost gives no reject at all, so the main reject is null.
            Assert.Null(RejectEntry.GetMainReject(CostChecker.AsValue(cost)));
            Resync();
        }

        [Fact]
        public void AStateReloadsOnInvalidateAndWhenItExpires()
        {
            var lot = Gs.Shop.Items[1];
            var amount = lot.Amount.Get();
            // The hand-set shop expires one second ahead. When it expires the client reloads it,
            // the lot's amount returns to the server's, and the new expiry is far off. Lot 2 is
            // missing from the list, so it is hidden.
            GameState.UpdateState(JSON.Parse(@"{""objects"": [{""type"": ""userShop"", ""data"": {""shopItems"": [{""id"": 1, ""amount"": 7}],
                ""shopUpdateTimestamp"": " + (Now + 1) + @", ""refreshCost"": 20}}]}"));
            Assert.Equal(7, lot.Amount.Get());
            Assert.False(Gs.Shop.Items[2].Show.Get());
            UiScene.RunUntil(() => lot.Amount.Get() == amount);
            Assert.True(Gs.Shop.ExpiresIn.Get() > 1000);

            var business = Gs.Business.GetForStage(100);
            var level = business.Level.Get();
            GameState.UpdateState(JSON.Parse(@"{""objects"": [{""type"": ""business"", ""data"": [{""id"": 1, ""level"": 5}]}]}"));
            Assert.Equal(5, business.Level.Get());
            // Invalidating the business state makes the client reload it, which undoes the
            // hand-set level 5.
            Gs.Business.Invalidate();
            UiScene.RunUntil(() => business.Level.Get() == level);
        }

        [Fact]
        public void ATutorialLiftsEachTaggedButtonOverItsShadeAndEndsWhenATargetIsMissing()
        {
            int taps = 0, other = 0;
            // Both buttons sit at the same high z index, left and right of center. Only the right
            // one carries the tag the first step points at.
            var target = TagStorage.Tag(X.BtnFixed("ui.test.btn", () => taps++, 100, 60, Anchor.Middle, 300, 0, zIndex: 15000), "tutor_target");
            var below = X.BtnFixed("ui.test.btn", () => other++, 100, 60, Anchor.Middle, -300, 0, zIndex: 15000);
            UiRoot.Add(target);
            UiRoot.Add(below);
            UiScene.Frame();
            Runner.Run(TutorialItem.FromJSON(JSON.Parse(@"{""type"": ""afterMission"", ""scenarioId"": 9001, ""repeatable"": true,
                ""actions"": [{""type"": ""metagame"", ""tag"": ""tutor_target"", ""sKey"": ""a""},
                  {""type"": ""metagame"", ""tag"": ""tutor_gone"", ""sKey"": ""b""}]}")));
            UiScene.Frame();
            UiScene.Frame();

            // While the first step runs, a tap on the untagged button is blocked, and the tagged
            // one still takes its tap.
            UiScene.Tap(-300, 0);
            Assert.Equal(0, other);
            UiScene.Tap(300, 0);
            Assert.Equal(1, taps);
            UiScene.Frame();
            UiScene.Frame();
            // The second step's tag is on no button, so the tutorial force-ends, and after two
            // frames the other button takes taps again.
            UiScene.Tap(-300, 0);
            Assert.Equal(1, other);
            Assert.Contains(AppMetrica.Instance.Reports, r => r == "tutorial {\"scenario\":9001,\"step\":\"a\",\"action\":\"metagame\"}");
            Assert.Contains(AppMetrica.Instance.Reports, r => r == "tutorial_force_end {\"scenario\":9001,\"step\":\"b\"}");
            target.Destroy();
            below.Destroy();
        }

        [Fact]
        public void ATutorialGoesOnPastASpinnerStepWhenNoSpinnerShows()
        {
            int taps = 0;
            var target = TagStorage.Tag(X.BtnFixed("ui.test.btn", () => taps++, 100, 60, Anchor.Middle, 300, 0, zIndex: 15000), "tutor_target");
            UiRoot.Add(target);
            UiScene.Settle();
            // The first step waits on a spinner tag that no button has. The tutorial must move on
            // to the next step without a force end.
            Runner.Run(TutorialItem.FromJSON(JSON.Parse(@"{""type"": ""afterMission"", ""scenarioId"": 9003, ""repeatable"": true,
                ""actions"": [{""type"": ""metagame"", ""tag"": ""spinner"", ""sKey"": ""s""},
                  {""type"": ""metagame"", ""tag"": ""tutor_target"", ""sKey"": ""a""}]}")));
            for (int i = 0; i < 6; i++)
                UiScene.Frame();
            UiScene.Tap(300, 0);
            Assert.Equal(1, taps);
            Assert.Contains(AppMetrica.Instance.Reports, r => r == "tutorial {\"scenario\":9003,\"step\":\"a\",\"action\":\"metagame\"}");
            Assert.DoesNotContain(AppMetrica.Instance.Reports, r => r.StartsWith("tutorial_force_end {\"scenario\":9003"));
            UiScene.Frame();
            UiScene.Frame();
            target.Destroy();
        }

        [Fact]
        public void AFinishedTutorialAndTheChosenLanguageAreReadAgainFromTheStoresFile()
        {
            // Keeps a copy of the finished list so the finally block can put it back.
            var tutorials = new List<int>(LocalStorage.LocalTutorial);
            try
            {
                TutorItemManager.MarkCompleted(TutorialItem.FromJSON(JSON.Parse(@"{""type"": ""afterMission"", ""scenarioId"": 9002}")));
                LocalStorage.Language.Set("ru");
                UiScene.Frame();
                // The store's class loaded again, as a new start of the program loads it.
                var again = new AssemblyLoadContext("again", true).LoadFromAssemblyPath(typeof(LocalStorage).Assembly.Location)
                    .GetType(typeof(LocalStorage).FullName);
                // The fresh class is read by reflection, since its type is not the one this code
                // compiled against.
                Assert.Contains(9002, (List<int>)again.GetProperty("LocalTutorial").GetValue(null));
                Assert.Equal("ru", ((dynamic)again.GetField("Language").GetValue(null)).Get());
            }
            finally
            {
                // Restores the list and English so later tests see the state they started with.
                LocalStorage.LocalTutorial = tutorials;
                LocalStorage.Language.Set("en");
                UiScene.Frame();
            }
        }
    }
}
