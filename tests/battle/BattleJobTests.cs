using System.Collections.Generic;
using System.Linq;
using coregame.renderer;
using Game.Tests.ui;
using state;
using state.items;
using state.utils;
using system.storage;
using ui.managers;
using UnityEngine;
using Xunit;

namespace Game.Tests.battle
{
    /// <summary>
    /// Battles started and finished by the program against the server stand-in.
    /// </summary>
    [Collection("ui")]
    public class BattleJobTests
    {
        public BattleJobTests()
        {
            MWindow.PopAll();
        }

        /// <summary>Holds the pointer down and drags it dx, dy screen pixels, until the condition holds.</summary>
        private static void Drag(float dx, float dy, System.Func<bool> until)
        {
            Input.mousePosition = new Vector3(540, 700, 0);
            Input.SetMouseButton(0, true);
            UiScene.Frame();
            Input.mousePosition = new Vector3(540 + dx, 700 + dy, 0);
            UiScene.RunUntil(until);
            Input.SetMouseButton(0, false);
            UiScene.Frame();
        }

        private static List<string> SentMoves()
        {
            return UiScene.Server.LastParams("completeMission")["moves"].AsArray().Select(m => (string) m).ToList();
        }

        [Fact]
        public void TheFirstMissionIsTaughtItsChestLootedAndItsVictorySent()
        {
            LocalStorage.LocalTutorial = new List<int>();
            var mission = GameState.OfTypeId<SMission>(102);
            var gold = Pm.Gold.NumValue.Get();
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.bay.2.normal");
            Assert.Equal(1, MWindow.Count);
            UiScene.Tap("T_BTN_TOBATTLE");
            UiScene.RunUntil(() => MWindow.Count == 0 && !MOverlay.IsSpinning);
            Assert.Contains("1.0x", UiScene.Texts());
            // The skill footer sits at the bottom of the screen, as the navigation's does.
            Assert.True(UiScene.Where("ui.marginal.footer.back").y < -800);
            // At the start a story line, tapped away, then the hand on the tile below the hero.
            UiScene.RunUntil(() => UiScene.Texts().Contains("T_TUTOR_102_START"));
            UiScene.Tap("T_TUTOR_102_START");
            UiScene.RunUntil(() => UiScene.Drawn("ui.hand") == 1);
            // Held down, the joystick walks the hero onto that tile, which takes the hand away; then
            // right onto the chest, whose goal turns green; then up into the crab.
            Drag(0, -200, () => UiScene.Drawn("ui.hand") == 0);
            Drag(200, 0, () => UiScene.Drawn("ui.frame.green") == 1);
            Drag(0, 200, () => MWindow.Count == 1);
            // Held on past the tile, the joystick tries the edge once more.
            Assert.Equal(new[] {"B", "B", "R", "R", "U"}, SentMoves());
            Assert.Contains("T_WND_TITLE_AHOY_VICTORY", UiScene.Texts());
            // The press was held as the battle ended: no stick shows under the victory.
            Assert.Equal(0, UiScene.Drawn("coregame.stick.base"));
            Assert.Equal(1, mission.NumValue.Get());
            Assert.Equal(gold + 150, Pm.Gold.NumValue.Get());
            UiScene.Tap("T_BTN_OK");
            Assert.Equal(0, MWindow.Count);
            // Back on the map, the tutorial after the victory points at the team button, just below
            // its centre, until it is tapped.
            UiScene.RunUntil(() => UiScene.Drawn("ui.tutor.hand") == 1);
            Assert.Equal(UiScene.Where("ui.nav.team").y - 40, UiScene.Where("ui.tutor.hand").y, 1);
            UiScene.Tap("ui.nav.team");
            Assert.Equal(0, UiScene.Drawn("ui.tutor.hand"));
            UiScene.RunUntil(() => MWindow.Count == 1);
            MWindow.PopAll();
        }

        [Fact]
        public void ARechargeBoughtWithRubiesIsChargedAndItsShotEndsBeforeTheVictory()
        {
            var rubies = Pm.Ruby.NumValue.Get();
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.slot.normal");
            UiScene.Tap("T_BTN_TOBATTLE");
            UiScene.RunUntil(() => MWindow.Count == 0 && !MOverlay.IsSpinning);
            // The empty sniper skill is filled with rubies; then down and right onto the chest,
            // which leaves only the crab's goal; once the chest's loot has risen and gone (nothing
            // left for the end to wait on), the skill shoots the crab.
            UiScene.Tap("skill.sniper");
            UiScene.Tap("res.gem.tiny");
            var frames = 0;
            Drag(0, -200, () => ++frames == 60);
            Drag(200, 0, () => UiScene.Drawn("ui.frame.green") == 1);
            UiScene.RunUntil(() => UiScene.Drawn("res.exp.small") == 1);
            UiScene.RunUntil(() => UiScene.Drawn("res.exp.small") == 0);
            UiScene.Tap("skill.sniper");
            var crabs = UiScene.Drawn("monster.crab");
            UiScene.RunUntil(() => MWindow.Count == 1);
            // The shot has played out when the victory opens: the crab's picture on the field is
            // gone (its goal's, in the header, stays).
            Assert.Equal(crabs - 1, UiScene.Drawn("monster.crab"));
            Assert.Equal("+11xR", SentMoves()[0]);
            Assert.Equal(rubies - 10, UiScene.Server.Amount(2));
            Assert.Equal(rubies - 10, Pm.Ruby.NumValue.Get());
            UiScene.Tap("T_BTN_OK");
        }

        [Fact]
        public void ARaidAttackRunsOutOfTimeIntoTheDefeatWindow()
        {
            var tokens = Pm.RaidToken.NumValue.Get();
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.map.raid");
            UiScene.RunUntil(() => MWindow.Count == 1 && !MOverlay.IsSpinning);
            var hp = Gs.Raid[700].HpLeft.Get();
            UiScene.Tap("T_BTN_RAID_ATTACK");
            Assert.Equal(2, MWindow.Count);
            UiScene.Tap("T_BTN_TOBATTLE");
            UiScene.RunUntil(() => MWindow.Count == 0 && !MOverlay.IsSpinning);
            Assert.Equal(tokens - 1, Pm.RaidToken.NumValue.Get());
            // Nobody moves; the raid's 20 seconds run out and the attack ends.
            UiScene.RunUntil(() => MWindow.Count == 1, 60);
            Assert.Equal("[\"End\"]", UiScene.Server.LastParams("raidBossAttackEnd")["moves"].ToJsonString());
            Assert.Contains("T_WND_TITLE_AHOY_DEFEAT", UiScene.Texts());
            // The server's push brings the boss's health after the attack's one move.
            UiScene.RunUntil(() => Gs.Raid[700].HpLeft.Get() == hp - 50);
            UiScene.Tap("T_BTN_MAP");
            Assert.Equal(0, MWindow.Count);
        }

        [Fact]
        public void AnArenaFightIsReplayedToItsResult()
        {
            var tokens = Pm.ArenaToken.NumValue.Get();
            global::ui.rpc.RpcLock.ArenaGet(MWindow.Arena);
            UiScene.RunUntil(() => MWindow.Count == 1);
            UiScene.Tap("T_BTN_TOBATTLE");
            UiScene.RunUntil(() => MWindow.Count == 0);
            // The intro names both sides, then the fight plays by itself to its result.
            UiScene.RunUntil(() => UiScene.Texts().Contains("Anne"));
            Assert.True(UiScene.Where("ui.marginal.footer.back").y < -800);
            UiScene.RunUntil(() => MWindow.Count == 1, 60);
            Assert.Equal(tokens - 1, Pm.ArenaToken.NumValue.Get());
            Assert.Contains("T_WND_ARENA_SUCCESS", UiScene.Texts());
            MWindow.PopAll();
            MMain.StageMap();
            MHeader.Default();
            MFooter.Navigation(global::ui.layout.NavigationKind.InMap);
        }
    }
}
