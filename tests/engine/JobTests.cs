/*
 * Drives each engine job through CoreEngine on fields built by Cfg, playing scripted inputs
 * through the Recorder. The checks read three things: the recorded renderer lines, the statistics
 * JSON from GetJsonStatistics, and the objects left on the map through Cfg.Obj and Map.Q.
 * Missions, skills, raids, autopilot and tutorial scenarios each get their own test. The autopilot
 * test also replays the moves it logged on a fresh engine and requires identical calls and
 * statistics.
 */
using System.Linq;
using coregame.engine;
using coregame.engine.input;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.mission;
using library.tutorialItem;
using library.tutorialItem.tutorialItem;
using utils.SimpleJSON;
using Xunit;
using Map = coregame.engine.clinq.Map;

namespace Game.Tests.engine
{
    /// <summary>
    /// One test per job the engine offers, driven through CoreEngine and the recorder.
    /// </summary>
    [Collection("engine")]
    public class JobTests
    {
        private const string Boss = "{'id':1,'type':'boss','isMain':true,'totalHp':300}";

        [Fact]
        public void FieldMissionIsWonAndReportsMovesAndStatistics()
        {
            // The hero gets id 1 at (0,0), the dummy id 2 at (2,0) and the chest id 3 at (2,1);
            // the mission wants one kill and one taken chest.
            var config = Cfg.Field(new[] { "H.d", "..c" },
                Cfg.KillAll.Replace("COUNT", "1") + ",{'id':2,'type':'take','isMain':false,'targetTypeId':301,'count':1}");
            var r = Cfg.Start(config, out var engine);

            // The second Right reaches the 1-hp dummy and kills it, then Down and Right bring the
            // hero to the chest.
            r.Play(PlayerInput.Right, PlayerInput.Right, PlayerInput.Down, PlayerInput.Right);

            Assert.Contains("CompleteMission True R,R,B,R", r.Calls);
            var stats = JSON.Parse(engine.GetJsonStatistics());
            Assert.Equal("victory", stats["status"].Value);
            Assert.Equal(3, stats["move"].AsInt);
            // The killed list holds the dummy's id 2.
            Assert.Equal("[2]", stats["killed"].ToString());
            // Both mission entries, 1 for the kill and 2 for the chest, end with one of one done.
            Assert.Equal("{\"1\":1,\"2\":1}", stats["missions"].ToString());
        }

        [Fact]
        public void FieldObjectsReactToTheHero()
        {
            // The hero is id 1, the potion id 2, the box id 3, the teleport id 4 at (3,0), the
            // trap id 5 below the hero, and the npc id 6 at (3,1).
            var r = Cfg.Start(Cfg.Field(new[] { "HobT", "t..n" }, Cfg.KillAll.Replace("COUNT", "1")), out var engine);
            var hero = Cfg.Ctx.Hero;

            // Two idle turns let the npc, woken on view, speak once and the trap below take 10 of
            // the hero's health, leaving 78.
            Cfg.Idle(r, 2);
            Assert.Equal(new[] { "Dialog npc.hello" }, r.Calls.Where(c => c.StartsWith("Dialog")));
            Assert.Equal(78, hero.Health);

            r.Play(PlayerInput.Right);
            // The potion heals 20, yet health stops at 88, not 98.
            Assert.Equal(88, hero.Health);
            Assert.Contains("Heal 1", r.Calls);

            r.Play(PlayerInput.Right, PlayerInput.Right, PlayerInput.Down, PlayerInput.Right);
            Assert.Equal("[3]", JSON.Parse(engine.GetJsonStatistics())["boxes"].ToString());
            Assert.Contains("Reward 3", r.Calls);
            // After speaking, the npc keeps its bubble text with a cooldown of 1.
            Assert.Equal(("npc.bubble", 1), (Cfg.Obj<Npc>(6).Mods.Bubble.TextKey, Cfg.Obj<Npc>(6).Mods.Bubble.CoolDown));

            r.Play(PlayerInput.Up, PlayerInput.Right);
            Assert.Equal((0, 1), (hero.Location.X, hero.Location.Y));
            // The teleport is one-time, so after carrying the hero to (0,1) it leaves the map.
            Assert.False(Map.Q.Filter(MapObjectType.Teleport).Exists());
        }

        [Fact]
        public void AnNpcThatLeavesOnTheTurnItSpeaksIsHiddenOnce()
        {
            var config = Cfg.Field(new[] { "H.n" }, Cfg.KillAll.Replace("COUNT", "1"));
            // Items index 1 is the npc, since the hero is item 0; view deactivation makes it leave
            // on the turn it speaks.
            config["items"].AsArray[1]["deactivation"] = JSON.Parse("{\"type\":\"view\"}");
            var r = Cfg.Start(config, out _);

            Cfg.Idle(r, 2);

            Assert.Equal(new[] { "Dialog npc.hello" }, r.Calls.Where(c => c.StartsWith("Dialog")));
            // Speaking and leaving on the same turn must hide the npc exactly once.
            Assert.Equal(1, r.Count("Hide 2"));
            Assert.False(Map.Q.Filter(MapObjectType.Npc).Exists());
        }

        [Fact]
        public void RaidBossWakesUsesSkillsReportsProgressAndCompleteEndsIt()
        {
            // The sniper fires on a move-number trigger (offset 1, period 2) for 7 damage; the
            // summon adds one minion and 10 armor once the boss's health reaches 290.
            var skills = "[{'type':'sniper','trigger':{'type':'moveNumber','offset':1,'period':2},'damage':7,'radius':5}," +
                         "{'type':'summon','radius':2,'armorBonus':10,'triggers':[{'type':'health','value':290,'minions':[203],'amount':1}]}]";
            var r = Cfg.Start(Cfg.Field(new[] { "H..B..." }, Boss, bossSkills: skills, extra: ",'timeout':90"), out _, true);
            var hero = Cfg.Ctx.Hero;
            var boss = Cfg.Obj<Boss>(2);
            // Armor before the summon is the prototype's 5.
            Assert.Equal(5, boss.Armor);

            r.Play(PlayerInput.Right, PlayerInput.Right, PlayerInput.Right);

            // The raid spawns with the boss's 300 total and the 90-move timeout from extra.
            Assert.Contains("SpawnRaid 300 90", r.Calls);
            Assert.Contains("Header 0=300", r.Calls);
            Assert.Contains("Header 0=" + boss.Health, r.Calls);
            Assert.True(boss.Health < 290);
            Assert.True(hero.Health <= 88 - 7);
            Assert.True(Map.Q.Filter(MapObjectType.Monster).Exists());
            // 15 is the prototype's 5 armor plus the summon's bonus of 10.
            Assert.Equal(15, boss.Armor);
            Assert.Equal(0, r.Count("CompleteMission"));

            r.Play(PlayerInput.Complete);

            // Completing ends the raid with a victory and logs the completion as the move "End".
            Assert.Contains("CompleteMission True R,R,R,End", r.Calls);
        }

        [Theory]
        [InlineData("lightning", "1,2,30,20,10")]
        [InlineData("napalm", "30,2,2")]
        [InlineData("poison", "2,2,30")]
        [InlineData("ram", "2,1,30")]
        [InlineData("shaman", "2,2,0")]
        [InlineData("sniper", "30,3")]
        [InlineData("tripleshot", "30,2")]
        public void SkillInputUsesTheSkillOnANearbyMonster(string type, string args)
        {
            // The pirate gets id 2 at (1,0); with five kills needed, losing it does not end the
            // mission.
            var config = Cfg.Field(new[] { "Hp...", "....." }, Cfg.KillAll.Replace("COUNT", "5"), Cfg.Skill(type, 0, args.Split(',').Select(double.Parse).ToArray()));
            var r = Cfg.Start(config, out _);
            var pirate = Cfg.Obj<Monster>(2);
            // Picks the PlayerInput field whose SkillType, written in lower case, matches the
            // theory's skill type.
            var input = typeof(PlayerInput).GetFields().Select(f => f.GetValue(null)).OfType<PlayerInput>()
                .First(i => i.SkillType.ToString().ToLower() == type);

            r.Play(input);

            Assert.Equal(new[] { input.Code }, Cfg.Ctx.PlayerMoves);
            if (type == "shaman")
            {
                Assert.Equal(Team.Hero, pirate.CurTeam);
            }
            else
            {
                // Every damaging skill must take at least 28 of the pirate's 60 health.
                Assert.True(pirate.Health <= 60 - 28, type + " left " + pirate.Health);
            }

            if (type == "ram")
            {
                // Ram must push the pirate from x = 1 to x = 3.
                Assert.Equal(3, pirate.Location.X);
            }
        }

        [Theory]
        [InlineData(false, "+11xR", "rubies", 10)]
        [InlineData(true, "+11xF", "video", 1)]
        public void BuyingASkillRechargeFillsItWithoutAWorldTurn(bool free, string code, string stat, int amount)
        {
            var r = Cfg.Start(Cfg.Field(new[] { "H...p" }, Cfg.KillAll.Replace("COUNT", "1"), Cfg.Skill("sniper", 4, 30, 3)), out var engine);
            var calls = r.Calls.Count;

            // Buying a recharge for skill 11 must fill it to its cap of 4 without a world turn, so
            // the recorder gets no new calls.
            engine.FeedPlayerInput(PlayerInput.BuySkillInBattle(free, 11));

            Assert.Equal(4, engine.Skills[0].Amount);
            Assert.Equal(new[] { code }, Cfg.Ctx.PlayerMoves);
            // A paid purchase adds the config's speedUpRechargeCost of 10 to the rubies statistic;
            // a free one adds one video.
            Assert.Equal(amount, JSON.Parse(engine.GetJsonStatistics())[stat].AsInt);
            Assert.Equal(calls, r.Calls.Count);
        }

        [Fact]
        public void AutopilotPlaysTheMissionAndItsLogReplaysWithoutIt()
        {
            // Walls split the 4x5 field and the two dummies must both die, so the autopilot has to
            // route round the walls and use the sniper.
            var config = Cfg.Field(new[] { "H..#.", ".#...", "...#d", "d...." }, Cfg.KillAll.Replace("COUNT", "2"), Cfg.Skill("sniper", 3, 30, 2));
            var r = Cfg.Start(config, out var engine);

            // Autopilot inputs stop at 30 so that a run that never wins still ends.
            for (var i = 0; i < 30 && r.Count("CompleteMission") == 0; i++)
            {
                r.Play(PlayerInput.Auto);
            }

            var moves = Cfg.Ctx.PlayerMoves.ToList();
            Assert.Contains("CompleteMission True " + string.Join(",", moves), r.Calls);
            // The logged moves must hold no "A" for the autopilot input itself, only the moves it
            // made, among them the sniper's "SN".
            Assert.DoesNotContain("A", moves);
            Assert.Contains("SN", moves);

            // A fresh engine on the same config and seed, fed the logged moves, must make the same
            // renderer calls and end with the same statistics.
            var replay = Cfg.Start(config, out var again);
            replay.Play(moves.Select(PlayerInput.FromCode).ToArray());

            Assert.Equal(r.Calls, replay.Calls);
            Assert.Equal(engine.GetJsonStatistics(), again.GetJsonStatistics());
        }

        [Fact]
        public void AutopilotWithNothingToDoSwitchesItselfOff()
        {
            // No monster stands on this field, so the autopilot has nothing to do.
            var config = Cfg.Field(new[] { "H.", ".." }, Cfg.KillAll.Replace("COUNT", "1"));
            var r = Cfg.Start(config, out _);

            r.Play(PlayerInput.Auto);

            Assert.Contains("RunAutopilot False", r.Calls);
            Assert.Empty(Cfg.Ctx.PlayerMoves);
            // With the autopilot off, no move was logged and the engine is waiting for input
            // again.
            Assert.True(r.Waiting);
        }

        [Fact]
        public void TutorialScenariosRunOnStartTileDeathAndLowHealthOnce()
        {
            // The dummy gets id 2 at (2,0) and the trap id 3 at (3,1).
            var config = Cfg.Field(new[] { "H.d.", "...t" }, Cfg.KillAll.Replace("COUNT", "2"));
            var engine = new CoreEngine(config, false);
            var r = new Recorder();
            engine.SetRenderer(r);
            string[] triggers =
            {
                "{'type':'start'}", "{'type':'tile','tiles':[{'x':1,'y':0}]}", "{'type':'death','id':2}",
                "{'type':'lowHealth','triggerThreshold':80,'requiredCap':50}", "{'type':'lowHealth','triggerThreshold':80,'requiredCap':500}"
            };
            // Scenario i + 1 speaks the text t(i + 1), so each dialogue shows which scenario ran.
            for (var i = 0; i < triggers.Length; i++)
            {
                engine.AddScenario((TutorialItemInMission) TutorialItem.FromJSON(JSON.Parse(("{'scenarioId':" + (i + 1) + ",'type':'inMission','trigger':" + triggers[i] +
                    ",'actions':[{'type':'dialogue','order':1,'textKey':'t" + (i + 1) + "'},{'type':'wait','order':1,'ms':500}]}").Replace('\'', '"'))));
            }

            // The scenarios are added before Start, so the start trigger can fire.
            engine.Start();
            r.Play(PlayerInput.Right, PlayerInput.Left, PlayerInput.Right, PlayerInput.Right, PlayerInput.Down, PlayerInput.Right, PlayerInput.Left);

            // Scenarios 1 to 4 each run once in order; the fifth, with requiredCap 500, never
            // runs.
            Assert.Equal(new[] { "Dialog t1", "Dialog t2", "Dialog t3", "Dialog t4" }, r.Calls.Where(c => c.StartsWith("Dialog")));
            Assert.Equal(new[] { "Scenario 1", "Scenario 2", "Scenario 3", "Scenario 4" }, r.Calls.Where(c => c.StartsWith("Scenario")));
            // The metrics report is expected to include the start of scenario 3.
            Assert.Contains("tutorial {\"scenario\":3,\"step\":\"_\",\"action\":\"start\"}", AppMetrica.Instance.Reports);
        }
    }
}
