/*
 * Checks the battle screen's drawing and input rules by driving a ManeuverStorage with hand-picked
 * tick times and reading back what UiScene reports as drawn, tapped or shown. Most tests hang
 * their steps on a WaitCompletedManeuver registered as a special in the storage, then move the
 * clock by hand so each assertion lands on a known moment. The class runs in the "ui" collection,
 * and its constructor pops every window before a test begins. The recharge test writes back the
 * ruby amount it overwrote.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using coregame;
using coregame.engine;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.input;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.renderer;
using coregame.renderer.maneuver;
using coregame.renderer.maneuver.raw;
using coregame.renderer.maneuver.storage;
using coregame.renderer.state;
using Game.Tests.engine;
using Game.Tests.ui;
using state;
using ui.layout.core;
using ui.managers;
using ui.x;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.battle
{
    /// <summary>
    /// The rules the battle screen rests on: chains of steps and their storage, the views of map
    /// objects, where attacks and the tutorial hand are drawn, the footer's skills and the
    /// recharge purchase checks, the raid window's updates.
    /// </summary>
    [Collection("ui")]
    public class BattleRuleTests
    {
        public BattleRuleTests()
        {
            // Windows stacked by an earlier test in the collection would otherwise be counted by
            // MWindow.Count, as in the recharge test's one-window check.
            MWindow.PopAll();
        }

        [Fact]
        public void ChainedStepsRunInTurnForksBranchAndAJoinWaitsForAll()
        {
            var log = new List<string>();
            // Each mark is a step that appends its word when it runs, so the log order is the
            // order in which the chain's branches reached their marks.
            Chainable Mark(string s) => M.Lambda(() => log.Add(s));
            var storage = new ManeuverStorage();
            var root = new WaitCompletedManeuver();
            storage.AddSpecial(root);
            var done = new CompleteableManeuver();
            // The chain waits one second and marks "a". It then forks off a two-frame skip that
            // marks "fork", while the main line waits for both a half-second wait that marks
            // "half" and the hand-completed done before marking "joined".
            root.Then(M.Wait(1)).Then(Mark("a")).Fork(M.SkipFrames(2).Then(Mark("fork")))
                .WhenAll(M.Wait(0.5).Then(Mark("half")), done).Then(Mark("joined"));

            // The tick at time 0 only starts the one-second wait, so nothing is logged yet.
            storage.Tick(0);
            Assert.Empty(log);
            storage.Tick(1);
            Assert.Equal(new[] {"a"}, log);
            // Ticks at 1.2 and 1.6 give the fork its two frames and pass 1.5, where the
            // half-second wait begun at 1 ends.
            storage.Tick(1.2);
            storage.Tick(1.6);
            Assert.Equal(new[] {"a", "fork", "half"}, log);
            // At 5 the half branch is long over, yet "joined" stays out because the join also
            // waits on done, which has not completed.
            storage.Tick(5);
            Assert.Equal(3, log.Count);
            // Completing done by hand lets the join run on the very next tick.
            done.Complete();
            storage.Tick(5.1);
            Assert.Equal(new[] {"a", "fork", "half", "joined"}, log);
        }

        [Fact]
        public void AMapObjectIsShownOnItsTileItsHealthFollowsAndItGoesWhenHidden()
        {
            // On the row "H.p" the hero gets id 1 and the pirate id 2, because Cfg numbers items
            // from 1 in reading order.
            var engine = new CoreEngine(Cfg.Field(new[] {"H.p"}, Cfg.KillAll.Replace("COUNT", "1")), false);
            var pirate = Cfg.Obj<Monster>(2);
            var storage = new ManeuverStorage();
            var root = new WaitCompletedManeuver();
            storage.AddSpecial(root);
            var field = UiScene.Add(X.DivFixed(0, 0));
            var view = (CharacterState) MapObjectState.Of(pirate, null);
            root.Then(view.Show(field, pirate.Location));
            storage.Tick(0);
            storage.Tick(1);
            // The pirate stands at x = 2, so once shown its root sits two tile widths from the
            // field's left edge.
            Assert.Equal(2 * coregame.renderer.Conf.TileSize, view.GetRoot().X);
            Assert.Equal(1, view.GetRoot().Opacity);

            // 15 of the pirate prototype's 60 health is the 0.25 the health bar must read after
            // the update step runs.
            pirate.Health = 15;
            storage.AddSpecial((Maneuver) view.Update());
            storage.Tick(1.1);
            UiScene.Frame();
            Assert.Equal(0.25, view.Health.Get());

            // Counting the green bars before hiding lets the check below require that hiding
            // removes exactly one.
            var bars = UiScene.Drawn("ui.bar.green");
            storage.AddSpecial((Maneuver) view.Hide());
            storage.Tick(1.2);
            storage.Tick(2);
            UiScene.Frame();
            Assert.Equal(bars - 1, UiScene.Drawn("ui.bar.green"));
            field.Destroy();
        }

        /// <summary>Shows a battle renderer over the tiles of a one-row field and runs its steps side by side.</summary>
        private static void OnRenderer(System.Action<UiRenderer, System.Func<int, Tile>, System.Action<Chainable>> test)
        {
            // The engine is built only for the context that the at callback reads tiles from
            // through Cfg.Ctx.
            new CoreEngine(Cfg.Field(new[] {"H.."}, Cfg.KillAll.Replace("COUNT", "1")), false);
            var renderer = new UiRenderer(0, 0, 0, 100, 0, null, GameMode.Field);
            var storage = new ManeuverStorage();
            var pane = UiScene.Add(renderer.Pane);
            // The clock grows by 0.01 for each played step, so every step starts on a later tick
            // than the one before.
            var time = 0.0;
            test(renderer, x => Cfg.Ctx.GetTileOrNullAt(x, 0), step => {
                storage.AddSpecial((Maneuver) step);
                storage.Tick(time += 0.01);
                UiScene.Frame();
            });
            pane.Destroy();
        }

        [Fact]
        public void ALightningBoltSitsHalfWayBetweenItsEndsAsASlashDoes()
        {
            // Both attacks go from tile 0 to tile 1, so the slash and the lightning bolt share
            // both ends and must be drawn at the same x.
            OnRenderer((renderer, at, play) => {
                play(renderer.Attack(at(0), at(1), new Damage(5), AttackType.Slash));
                play(renderer.Attack(at(0), at(1), new Damage(5), AttackType.Lightning));
                Assert.Equal(UiScene.Where("ani.slash").x, UiScene.Where("ani.lightning").x);
            });
        }

        [Fact]
        public void TheTutorialHandShowsAgainAfterItWasHidden()
        {
            OnRenderer((renderer, at, play) => {
                // The hand is shown, hidden and shown again, and at the end it must be drawn
                // exactly once, neither missing after the hide nor doubled.
                foreach (var show in new[] {true, false, true}) {
                    play(renderer.ShowEffect(new TutorHandEffect(show), at(1)));
                }
                Assert.Equal(1, UiScene.Drawn("ui.hand"));
            });
        }

        /// <summary>
        /// Records the code of each input the footer feeds it, so the test can see which purchases
        /// went through.
        /// </summary>
        private class Engine : ICoreEngine
        {
            public readonly List<string> Fed = new List<string>();
            public void FeedPlayerInput(PlayerInput input) => Fed.Add(input.Code);
        }

        [Fact]
        public void AChargingSkillOffersARechargeThatRubiesMustCoverCountingWhatTheBattleSpent()
        {
            var charged = Skill.FromJson(JSON.Parse("{'skillId': 11, 'type': 'sniper', 'cap': 3, 'assetKey': 'skill.sniper', 'params': [40, 3]}".Replace('\'', '"')));
            var charging = Skill.FromJson(JSON.Parse("{'skillId': 12, 'type': 'ram', 'cap': 3, 'assetKey': 'skill.ram', 'params': [20]}".Replace('\'', '"')));
            // 3 is the sniper's cap, so that skill is full and usable, while the ram skill keeps
            // its default amount and only offers a recharge.
            charged.Amount = 3;
            var used = new List<Skill>();
            var engine = new Engine();
            // The footer calls used.Add for each skill the player uses; 20 is the recharge price
            // the purchase checks compare the rubies with.
            var footer = new CoreFooter(new List<Skill> {charged, charging}, used.Add, 20);
            // The current ruby count is saved so the end of the test can write it back.
            var rubies = global::state.utils.Pm.Ruby.NumValue.Get();
            // Sets 30 of item type 2, the same item the restore at the end writes back.
            GameState.UpdateState(JSON.Parse("{\"items\": [{\"typeId\": 2, \"amount\": 30}]}"));
            var pane = UiScene.Add(footer.GetPane(engine));
            UiScene.Frame();
            UiScene.Frame();

            // Tapping the full skill uses it, so it is reported once through the callback and no
            // input is fed.
            UiScene.Tap("skill.sniper");
            Assert.Equal(new[] {charged}, used);
            // Tapping the charging skill and then the tiny gem buys its recharge, fed as "+12xR"
            // with 12 being that skill's id.
            UiScene.Tap("skill.ram");
            UiScene.Tap("res.gem.tiny");
            Assert.Equal(new[] {"+12xR"}, engine.Fed);
            // 30 rubies cover one recharge of 20 but not a second: 20 are already spent in this battle.
            UiScene.Tap("skill.ram");
            UiScene.Tap("res.gem.tiny");
            // The second purchase is refused: no new input reaches the engine, and one window is
            // open instead.
            Assert.Single(engine.Fed);
            Assert.Equal(1, MWindow.Count);
            MWindow.PopAll();
            footer.Stop();
            pane.Destroy();
            // Puts back the ruby amount read at the start, so later tests in the collection see
            // the value they had before.
            GameState.UpdateState(JSON.Parse("{\"items\": [{\"typeId\": 2, \"amount\": " + rubies + "}]}"));
        }

        [Fact]
        public void AnAttackOnALivingBossKeepsTheRaidWindowAndAKillShowsTheVictory()
        {
            var raid = Gs.Raid[700];
            raid.OpenRaid();
            // Waits until the raid window is the only window and no spinner runs, so the pushes
            // below reach an open window.
            UiScene.RunUntil(() => MWindow.Count == 1 && !MOverlay.IsSpinning);
            // A hit that leaves 1000 points must update the window and keep its rating tab, with
            // no victory title.
            UiScene.Server.Push("raidBoss.attacked", JsonNode.Parse("{\"data\": {\"bossId\": 700, \"roomId\": 11, \"leftHitPoints\": 1000, \"top\": []}}"));
            UiScene.RunUntil(() => raid.HpLeft.Get() == 1000);
            Assert.Contains("T_TAB_RAID_RATING", UiScene.Texts());
            Assert.DoesNotContain("T_WND_TITLE_AHOY_VICTORY", UiScene.Texts());
            // A hit that leaves 0 points must bring up the victory title.
            UiScene.Server.Push("raidBoss.attacked", JsonNode.Parse("{\"data\": {\"bossId\": 700, \"roomId\": 11, \"leftHitPoints\": 0, \"top\": []}}"));
            UiScene.RunUntil(() => raid.HpLeft.Get() == 0);
            Assert.Contains("T_WND_TITLE_AHOY_VICTORY", UiScene.Texts());
            MWindow.PopAll();
            raid.SetDirty();
        }
    }
}
