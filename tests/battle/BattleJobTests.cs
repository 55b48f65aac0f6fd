using System.Linq;
using coregame.renderer;
using Game.Tests.ui;
using state;
using state.items;
using state.utils;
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

        [Fact]
        public void AFieldMissionIsWonWithTheJoystickAndItsMovesAreSent()
        {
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
            // Held to the right, the joystick walks the hero to the crab and into it.
            Drag(200, 0, () => MWindow.Count == 1);
            Assert.Equal("[\"R\",\"R\"]", UiScene.Server.LastParams("completeMission")["moves"].ToJsonString());
            Assert.Contains("T_WND_TITLE_AHOY_VICTORY", UiScene.Texts());
            Assert.Equal(1, mission.NumValue.Get());
            Assert.Equal(gold + 150, Pm.Gold.NumValue.Get());
            UiScene.Tap("T_BTN_OK");
            Assert.Equal(0, MWindow.Count);
            Assert.Contains("T_NAV_VILLAGE", UiScene.Texts());
        }

        [Fact]
        public void ARaidAttackRunsOutOfTimeIntoTheDefeatWindow()
        {
            var tokens = Pm.RaidToken.NumValue.Get();
            MMain.RegionMap(100);
            UiScene.Frame();
            UiScene.Tap("mission.map.raid");
            UiScene.RunUntil(() => MWindow.Count == 1 && !MOverlay.IsSpinning);
            UiScene.Tap("T_BTN_RAID_ATTACK");
            Assert.Equal(2, MWindow.Count);
            UiScene.Tap("T_BTN_TOBATTLE");
            UiScene.RunUntil(() => MWindow.Count == 0 && !MOverlay.IsSpinning);
            Assert.Equal(tokens - 1, Pm.RaidToken.NumValue.Get());
            // Nobody moves; the raid's 20 seconds run out and the attack ends.
            UiScene.RunUntil(() => MWindow.Count == 1, 60);
            Assert.Equal("[\"End\"]", UiScene.Server.LastParams("raidBossAttackEnd")["moves"].ToJsonString());
            Assert.Contains("T_WND_TITLE_AHOY_DEFEAT", UiScene.Texts());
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
