/*
 * Runs the game engine on small text maps and config JSON, and checks its rules through three
 * things: the renderer calls it records, the match state, and the JSON statistics. Most tests
 * build a config with Cfg.Field, change prototypes or items in it, and start it with Cfg.Start.
 * Start returns a recorder whose Calls list holds the calls in the order they happened. Moves are
 * fed in with Play and whole turns are passed with Cfg.Idle. Cfg.Ctx and Cfg.Obj then read the
 * running match, and the class sits in the "engine" collection.
 */
using System;
using System.Linq;
using coregame.engine.input;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.pathfinder.alg;
using utils.SimpleJSON;
using Xunit;
using Map = coregame.engine.clinq.Map;

namespace Game.Tests.engine
{
    /// <summary>
    /// The rules the jobs rest on: damage, fog, pathing and range, mission counting, energy,
    /// boosts, triggers and the seeded random.
    /// </summary>
    [Collection("engine")]
    public class RuleTests
    {
        /// <summary>
        /// Fills the count placeholder of the shared kill mission with 1, so a single kill
        /// satisfies it. Other tests widen it again by replacing "'count':1".
        /// </summary>
        private static readonly string KillOne = Cfg.KillAll.Replace("COUNT", "1");

        /// <summary>
        /// The rows trace the order of the rolls. Against armor 2 the hit is 10, and with
        /// ignoreArmor 5 it is 12, so the armor takes 2 off. A certain crit gives 16. A certain
        /// dodge gives 0 and reports no crit even with crit 1, so the dodge is rolled first. Armor
        /// 20 floors the hit at 0. Against 5 health a crit stops at 5.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 2, 0, 60, 10, false, false)]
        [InlineData(0, 0, 2, 5, 60, 12, false, false)]
        [InlineData(1, 0, 2, 0, 60, 16, true, false)]
        [InlineData(1, 1, 2, 0, 60, 0, false, true)]
        [InlineData(0, 0, 20, 0, 60, 0, false, false)]
        [InlineData(1, 0, 0, 0, 5, 5, true, false)]
        public void DamageRollsDodgeThenCritThenTakesArmorAndStopsAtHealth(double crit, double dodge, int armor, int ignoreArmor,
            int health, int value, bool isCrit, bool isDodge)
        {
            var config = Cfg.Field(new[] { "Hpg" }, KillOne);
            var pirate = Cfg.Proto(config, 201);
            var gunner = Cfg.Proto(config, 202);
            pirate["crit"] = new JSONNumber(crit);
            pirate["ignoreArmor"] = ignoreArmor;
            gunner["dodge"] = new JSONNumber(dodge);
            gunner["armor"] = armor;
            gunner["health"] = health;
            Cfg.Start(config, out _);

            // Object 3 hits object 2. The test reads only the returned damage and applies nothing.
            var damage = Cfg.Obj<Monster>(3).CalculateDamage(Cfg.Obj<Monster>(2), Cfg.Ctx);

            Assert.Equal((value, isCrit, isDodge), (damage.Value, damage.IsCrit, damage.IsDodge));
        }

        [Fact]
        public void FogLiftsAroundTheHeroAndShowsOnlyWhatIsUncovered()
        {
            var r = Cfg.Start(Cfg.Field(new[] { "H.p.", "....", "...d" }, KillOne), out _);

            // At start only the four tiles around the hero at 0,0 lose their fog, and only object
            // 1 is shown.
            Assert.Equal(new[] { "Fog 0,0", "Fog 0,1", "Fog 1,0", "Fog 1,1" }, r.Calls.Where(c => c.StartsWith("Fog")));
            Assert.Equal(new[] { "Show 1" }, r.Calls.Where(c => c.StartsWith("Show")));

            r.Play(PlayerInput.Right);

            // One step right uncovers object 2, but the tile at 3,2 stays fogged, so object 3 is
            // never shown.
            Assert.Contains("Show 2", r.Calls);
            Assert.DoesNotContain("Show 3", r.Calls);
            Assert.True(Cfg.Ctx.GetTileOrNullAt(3, 2).FogOfWar);
        }

        [Fact]
        public void MonsterWalksAroundAWallAndARepeatedRejectedMoveIsSwallowed()
        {
            var r = Cfg.Start(Cfg.Field(new[] { "H#p", "..." }, KillOne), out _);
            // Clears the fog over the pirate so it is in view and acts from the first turn.
            Cfg.Ctx.GetTileOrNullAt(2, 0).RemoveFog();

            r.Play(PlayerInput.Up, PlayerInput.Up, PlayerInput.Left, PlayerInput.Up, PlayerInput.Left);

            // The second Up is rejected and dropped from the move log, so five inputs leave four
            // recorded moves.
            Assert.Equal(new[] { "U", "L", "U", "L" }, Cfg.Ctx.PlayerMoves);
            // With the wall at 1,0 between them, the monster's path goes down and around through
            // 2,1, 1,1 and 0,1. It ends with an attack on the hero at 0,0.
            Assert.Equal(new[] { "EnemyMove 2 2,1", "EnemyMove 2 1,1", "EnemyMove 2 0,1" }, r.Calls.Where(c => c.StartsWith("EnemyMove")));
            Assert.Contains("Attack 0,0", r.Calls.Last(c => c.StartsWith("Attack")));
        }

        [Theory]
        [InlineData(0, 1, 2, 1, false, false)]
        [InlineData(0, 0, 2, 0, true, true)]
        [InlineData(0, 0, 2, 2, false, false)]
        [InlineData(0, 0, 1, 1, true, false)]
        [InlineData(0, 0, 0, 2, true, true)]
        public void WallsBlockShotsAndFireButAWallIsHitNotBurnt(int x0, int y0, int x1, int y1, bool shot, bool fire)
        {
            // The only wall is at 1,1. A straight or diagonal line through it blocks both checks.
            // A line that ends on the wall lets the shot land but not the fire.
            Func<int, int, bool> wall = (x, y) => x == 1 && y == 1;

            Assert.Equal(shot, XRay.CanRayAttack(x0, y0, x1, y1, wall));
            Assert.Equal(fire, XRay.CanNapalm(x0, y0, x1, y1, wall));
        }

        [Fact]
        public void ANapalmAreaKeepsOnlyWhatTheOriginSeesPastWalls()
        {
            Cfg.Start(Cfg.Field(new[] { "H#d", "...", "d.." }, KillOne), out _);
            // Builds the napalm area of radius 2 around the hero at 0,0.
            var area = Cfg.Ctx.Me.Qu.NapalmTiles(2);

            var tiles = area.Tiles().Select(t => (t.X, t.Y)).ToList();
            // 2,0 lies behind the wall at 1,0 and is left out. 0,2 is open and kept, so only
            // monster 3 falls in the area.
            Assert.DoesNotContain((2, 0), tiles);
            Assert.Contains((0, 2), tiles);
            Assert.Equal(new[] { 3 }, area.Filter(MapObjectType.Monster).Select(m => m.Id));
        }

        [Fact]
        public void CompleteIsAMoveUntilTheMainMissionIsDoneThenEndsTheMissionWon()
        {
            // Narrows the kill mission to type 203 and adds a side mission to take one item of
            // type 301. This leaves two missions to count.
            var missions = KillOne.Replace("[201,202,203]", "[203]") + ",{'id':2,'type':'take','isMain':false,'targetTypeId':301,'count':1}";
            var r = Cfg.Start(Cfg.Field(new[] { "Hd", "d." }, missions), out var engine);

            r.Play(PlayerInput.Complete);
            // Before the main mission is done, Complete is handled as a move and rejected at the
            // hero's tile.
            Assert.Contains("InvalidMove 0,0", r.Calls);
            Assert.Equal(0, r.Count("AllowComplete"));

            r.Play(PlayerInput.Right, PlayerInput.Down);
            // Moving right and down raises the header count for mission 1 once and offers
            // completion twice. A later Complete then ends the match as a win.
            Assert.Equal(1, r.Count("Header 1="));
            Assert.Equal(2, r.Count("AllowComplete"));

            r.Play(PlayerInput.Complete);
            Assert.Contains("CompleteMission True End,R,B,End", r.Calls);
            Assert.Equal("victory", JSON.Parse(engine.GetJsonStatistics())["status"].Value);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AChestIsTakenOnlyWhenAMissionWantsIt(bool wanted)
        {
            // The take mission is appended only in the wanted case, so the other case has nothing
            // that asks for the chest.
            var take = wanted ? ",{'id':2,'type':'take','isMain':false,'targetTypeId':301,'count':1}" : "";
            var r = Cfg.Start(Cfg.Field(new[] { "Hc" }, KillOne + take), out _);

            r.Play(PlayerInput.Right);

            // Stepping onto the chest removes it and pays the 5,5 reward only when a mission wants
            // it. Otherwise the chest stays on the map.
            Assert.Equal(!wanted, Map.Q.Filter(MapObjectType.Chest).Exists());
            Assert.Equal(wanted ? 1 : 0, r.Count("Reward 5,5"));
        }

        [Fact]
        public void TheHeroDyingLosesTheMission()
        {
            var config = Cfg.Field(new[] { "Hp" }, KillOne);
            // An attack of 500 with antiDodge 1 lets the pirate kill the hero within two idle
            // turns, so the mission ends lost.
            Cfg.Proto(config, 201)["attack"] = 500;
            Cfg.Proto(config, 201)["antiDodge"] = 1;
            var r = Cfg.Start(config, out var engine);

            Cfg.Idle(r, 2);

            Assert.Contains("CompleteMission False U,L", r.Calls);
            Assert.Equal("defeat", JSON.Parse(engine.GetJsonStatistics())["status"].Value);
            Assert.Equal(-88, JSON.Parse(engine.GetJsonStatistics())["lose_hp"].AsInt);
        }

        [Theory]
        [InlineData("H..", "R", 1)]
        [InlineData("Hp.", "R", 2)]
        [InlineData("Hd.", "R", 3)]
        [InlineData("Hp.", "U,L", 3)]
        public void EachTurnChargesSkillsWithItsLargestEvent(string row, string moves, int energy)
        {
            // A kill count of 2 keeps one kill from ending the mission, so the skill's energy can
            // be read after the moves.
            var r = Cfg.Start(Cfg.Field(new[] { row }, KillOne.Replace("'count':1", "'count':2"), Cfg.Skill("sniper", 10, 30, 2)), out var engine);

            // The rows give the skill energy after the moves. A plain step gives 1, a step next to
            // a pirate gives 2, a step next to a d gives 3, and Up then Left beside a pirate gives
            // 3.
            r.Play(moves.Split(',').Select(PlayerInput.FromCode).ToArray());

            Assert.Equal(energy, engine.Skills[0].Amount);
        }

        [Theory]
        [InlineData("napalm", "10,2,2")]
        [InlineData("poison", "2,2,10")]
        public void FireAndPoisonHurtOnTheCastTurnAndTheTurnsAfter(string type, string args)
        {
            // The two skills take the same three numbers in a different order. Both must leave the
            // target at 40 of 60 on the cast turn and at 30 two turns later.
            var config = Cfg.Field(new[] { "H.d" }, KillOne, Cfg.Skill(type, 0, args.Split(',').Select(double.Parse).ToArray()));
            Cfg.Proto(config, 203)["health"] = 60;
            var r = Cfg.Start(config, out _);
            var target = Cfg.Obj<Monster>(2);

            r.Play(type == "napalm" ? PlayerInput.Napalm : PlayerInput.Poison);
            var afterCast = target.Health;
            Cfg.Idle(r, 2);

            Assert.Equal((40, 30), (afterCast, target.Health));
        }

        [Fact]
        public void BoostsChangeAMonsterOnlyWhileTheyLast()
        {
            // The shaman cast turns the lone pirate to the hero's side with armor 2, so no enemy
            // is left. After one turn it is an enemy again.
            var r = Cfg.Start(Cfg.Field(new[] { "Hp" }, KillOne, Cfg.Skill("shaman", 0, 2, 2, 0)), out _);
            var pirate = Cfg.Obj<Monster>(2);

            r.Play(PlayerInput.Shaman);
            Assert.Equal((2, Team.Hero), (pirate.Armor, pirate.CurTeam));
            Assert.False(Map.Q.Filter(Team.Enemy).Exists());

            Cfg.Idle(r, 1);
            Assert.Equal(Team.Enemy, pirate.CurTeam);
            Assert.True(Map.Q.Filter(Team.Enemy).Exists());
        }

        [Fact]
        public void AMonsterCommentsWhenItComesIntoView()
        {
            var config = Cfg.Field(new[] { "H.p" }, KillOne);
            // Item 1 gets a bubble on being shown, with chance 1 so the roll always succeeds.
            // Stepping once lets the monster come into view.
            config["items"].AsArray[1]["bubbleTrigger"] = JSON.Parse("{\"type\":\"show\"}");
            config["items"].AsArray[1]["bubbleChance"] = 1;
            var r = Cfg.Start(config, out _);

            Cfg.Idle(r, 1);

            Assert.Equal("bubble.one", Cfg.Obj<Monster>(2).Mods.Bubble.TextKey);
        }

        [Fact]
        public void EveryTutorialActionKindReachesTheScreenInOrder()
        {
            // Each entry is the rest of one action object after its type key. The order field
            // comes from the entry's index in this array.
            string[] actions =
            {
                "'openFog','x':2,'y':0,'radius':0", "'moveCamera','x':2,'y':1", "'moveCameraToHero'", "'useSkill','skillId':11",
                "'move','id':2,'x':1,'y':1", "'attack','attackerId':1,'targetId':2", "'dialogue','textKey':'d'", "'hide','id':2",
                "'ani','assetKey':'ani.x','x':0,'y':1", "'wait','ms':100", "'zoom','normal':true", "'showHand','x':1,'y':0",
                "'hideHand'", "'showSwipe'", "'endMission'", "'arrow'", "'immortal'", "'runAutoPilot'"
            };
            // The JSON is written with single quotes and turned into double quotes before parsing.
            var json = "{'scenarioId':7,'type':'inMission','trigger':{'type':'start'},'actions':[" +
                       string.Join(",", actions.Select((a, i) => "{'order':" + i + ",'type':" + a + "}")) + "]}";
            // The engine is built by hand here rather than through Cfg.Start. This lets the
            // recorder be set and the scenario added before Start fires the start trigger.
            var engine = new coregame.engine.CoreEngine(Cfg.Field(new[] { "H.p", "..." }, KillOne, Cfg.Skill("sniper", 0, 30, 3)), false);
            var r = new Recorder();
            engine.SetRenderer(r);
            engine.AddScenario((global::library.tutorialItem.tutorialItem.TutorialItemInMission) global::library.tutorialItem.TutorialItem.FromJSON(JSON.Parse(json.Replace('\'', '"'))));

            engine.Start();

            // The five empty effects come from the hand, swipe and other actions that carry no
            // asset key.
            var expected = new[]
            {
                "Fog 2,0", "Camera 2,1", "Camera 0,0", "Attack 2,0 30 ani.snipershot", "EnemyMove 2 1,1", "Attack 1,1", "Dialog d", "Hide 2",
                "Effect ani.x", "Pause", "Zoom", "Effect ", "Effect ", "Effect ", "Effect ", "Effect ", "RunAutopilot True"
            };
            // Every expected call is searched from just after the previous match, starting at the
            // scenario's own call. They must therefore appear in this order, though other calls
            // may lie between them.
            var at = r.Calls.IndexOf("Scenario 7");
            foreach (var call in expected)
            {
                at = r.Calls.FindIndex(at + 1, c => c.StartsWith(call));
                Assert.True(at > 0, call);
            }

            // The immortal action keeps the hero at 1 health even after a loss of 500.
            Cfg.Ctx.Hero.IncreaseHp(-500, Cfg.Ctx);
            Assert.Equal(1, Cfg.Ctx.Hero.Health);
        }
    }
}
