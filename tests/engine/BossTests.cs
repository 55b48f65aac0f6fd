/*
 * Checks raid boss behaviour on fields built by Cfg, with the boss skills spliced into prototype
 * 400 through the bossSkills argument. The skill theory starts a raid, makes one hero move and
 * looks for the effect each skill leaves, read as health, positions or a count of map objects. The
 * trigger tests build a Trigger from JSON and read repeated IsActive calls as a string of T and F.
 * The snake test adds its own prototypes and head item to the config before starting, then drives
 * world turns with Cfg.Idle.
 */
using System.Linq;
using coregame.engine.input;
using coregame.engine.mapobject;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Xunit;
using Map = coregame.engine.clinq.Map;

namespace Game.Tests.engine
{
    /// <summary>
    /// Raid bosses: each boss skill, the skill triggers, and the snake with its tails.
    /// </summary>
    [Collection("engine")]
    public class BossTests
    {
        /// <summary>
        /// The main raid mission with a total of 300, the same as prototype 400's health.
        /// </summary>
        private const string Boss = "{'id':1,'type':'boss','isMain':true,'totalHp':300}";
        /// <summary>
        /// A move-number trigger with offset 1 and period 1, shared by the skills below that take a
        /// trigger.
        /// </summary>
        private const string Every = "'trigger':{'type':'moveNumber','offset':1,'period':1}";

        [Theory]
        [InlineData("{'type':'fountain','amount':2,'radius':2,'cooldown':3,'lifetime':2,'damage':5}", "Fountain")]
        [InlineData("{'type':'net','amount':2,'radius':2,'cooldown':3,'lifetime':2}", "Net")]
        [InlineData("{'type':'zeus'," + Every + ",'damage':5,'radius':2,'amount':2}", "LightningSpot")]
        [InlineData("{'type':'mirage'," + Every + ",'radius':2,'amount':3}", "Boss")]
        [InlineData("{'type':'spawn','waves':[{" + Every + ",'minions':[203],'radius':2,'amount':2}]}", "Monster")]
        [InlineData("{'type':'summon','radius':2,'armorBonus':10,'triggers':[{'type':'health','value':300,'minions':[203],'amount':2}]}", "Monster")]
        [InlineData("{'type':'sniper'," + Every + ",'damage':20,'radius':3}", "hurt")]
        [InlineData("{'type':'teleport'," + Every + ",'distance':3}", "boss moved")]
        [InlineData("{'type':'push'," + Every + ",'distance':2}", "hero moved")]
        public void EachBossSkillActsOnceTheBossWakes(string skill, string effect)
        {
            // The hero stands at (2,1) with id 1 and the boss next to it at (3,1) with id 2.
            var config = Cfg.Field(new[] { "......", "..HB..", "......", "......" }, Boss, bossSkills: "[" + skill + "]");
            // With the boss's plain attack set to 0, any change to the hero's health can come only
            // from a skill.
            Cfg.Proto(config, 400)["attack"] = 0;
            var r = Cfg.Start(config, out _, true);
            var boss = Cfg.Obj<Boss>(2);

            // After this single Up the hero would stand at (2,0), which is what the push case
            // checks against.
            r.Play(PlayerInput.Up);

            var hero = Cfg.Ctx.Hero;
            switch (effect)
            {
                case "hurt":
                    // 68 is the hero's full 88 minus the sniper's 20 damage, taken once.
                    Assert.Equal(68, hero.Health);
                    break;
                case "boss moved":
                    Assert.NotEqual((3, 1), (boss.Location.X, boss.Location.Y));
                    break;
                case "hero moved":
                    Assert.NotEqual((2, 0), (hero.Location.X, hero.Location.Y));
                    break;
                default:
                    // Every other case names a MapObjectType, which is parsed from the same
                    // string.
                    var type = (MapObjectType) System.Enum.Parse(typeof(MapObjectType), effect);
                    // A mirage must leave at least two bosses, the real one and a copy; every
                    // other case needs at least one object of its type.
                    Assert.True(Map.Q.Filter(type).ToList().Count >= (type == MapObjectType.Boss ? 2 : 1), effect);
                    break;
            }
        }

        [Theory]
        [InlineData(1, 3, "TFFTFF")]
        public void MoveNumberTriggerFiresAtTheOffsetThenEveryPeriod(int offset, int period, string pattern)
        {
            Cfg.Start(Cfg.Field(new[] { "H..B" }, Boss), out _, true);
            var trigger = Trigger.FromJson(JSON.Parse("{\"type\":\"moveNumber\",\"offset\":" + offset + ",\"period\":" + period + "}"));

            // Six checks on the same boss: with offset 1 and period 3 the trigger fires on the
            // first check and then on every third, which gives TFFTFF.
            Assert.Equal(pattern, string.Concat(Enumerable.Range(0, 6).Select(_ => trigger.IsActive(Cfg.Obj<Boss>(2)) ? "T" : "F")));
        }

        [Theory]
        [InlineData(300, "FTF")]
        [InlineData(150, "FFF")]
        public void HpTriggerFiresOnceAndNeverWhenAlreadyBelowAtWakeUp(int healthAtWake, string pattern)
        {
            Cfg.Start(Cfg.Field(new[] { "H..B" }, Boss), out _, true);
            var boss = Cfg.Obj<Boss>(2);
            // The trigger's threshold is 200.
            var trigger = Trigger.FromJson(JSON.Parse("{\"type\":\"hp\",\"value\":200}"));
            boss.Health = healthAtWake;
            // Setup takes the boss's health at wake-up: above the threshold (300) the trigger is
            // armed, below it (150) it never fires.
            trigger.Setup(boss);

            var first = trigger.IsActive(boss);
            // Dropping to 100 crosses the threshold: an armed trigger fires on the next check
            // only, and the third check is false again.
            boss.Health = 100;

            Assert.Equal(pattern, (first ? "T" : "F") + (trigger.IsActive(boss) ? "T" : "F") + (trigger.IsActive(boss) ? "T" : "F"));
        }

        [Fact]
        public void SnakeTailsFollowTheHeadShareItsHealthAndItSplitsIntoBothTargets()
        {
            var config = Cfg.Field(new[] { "H.....", "......", "......" }, Boss);
            // Attack 0 keeps the snake from hurting the hero, so only movement and splitting
            // change the board.
            const string stats = "'level':1,'attackSpeed':1.0,'movementSpeed':1,'critMultiplier':1.0,'health':100,'attack':0,'armor':0,'radius':1,'aggressivity':6";
            // Head 500 carries two tails of prototype 501 and splits into heads 502 and 503 on a
            // move-number trigger with offset 3 and period 100; the two target heads have no
            // tails.
            foreach (var proto in new[]
                     {
                         "{'prototypeId':500,'type':'snakeHead'," + stats + ",'tails':[501,501],'initTable':[],'activation':{'type':'view'}," +
                         "'skills':[{'type':'split','trigger':{'type':'moveNumber','offset':3,'period':100},'targets':[502,503]}]}",
                         "{'prototypeId':501,'type':'monster'," + stats + "}",
                         "{'prototypeId':502,'type':'snakeHead'," + stats + ",'tails':[],'initTable':[]}",
                         "{'prototypeId':503,'type':'snakeHead'," + stats + ",'tails':[],'initTable':[]}"
                     })
            {
                config["prototypes"].Add(JSON.Parse(proto.Replace('\'', '"')));
            }

            // The snake head gets id 9 and starts at (3,2), away from the hero in the corner.
            config["items"].Add(JSON.Parse("{\"id\":9,\"prototypeId\":500,\"x\":3,\"y\":2}"));
            var r = Cfg.Start(config, out _, true);
            var head = Cfg.Obj<SnakeHead>(9);
            // The start tiles of the head and its tails; the checks below expect the head's tile
            // first in this list.
            var body = Map.Q.Filter(MapObjectType.SnakeHead, MapObjectType.SnakeTail).ToList().Select(o => o.Location).ToList();

            // After one world turn the head has left its start tile and the tails fill the first
            // two recorded tiles, so each part steps into the tile ahead of it.
            Cfg.Idle(r, 1);

            var tails = Map.Q.Filter<SnakeTail>(MapObjectType.SnakeTail).ToList();
            Assert.NotEqual(body[0], head.Location);
            Assert.Equal(body.Take(2).OrderBy(t => t.TileId), tails.Select(t => t.Location).OrderBy(t => t.TileId));
            // Hurting a tail by 30 takes the 30 from the head's 100, because the body shares one
            // health pool.
            tails[0].IncreaseHp(-30, Cfg.Ctx);
            Assert.Equal(70, head.Health);

            // Two more turns reach the split, which replaces the head with heads 502 and 503.
            Cfg.Idle(r, 2);

            var heads = Map.Q.Filter<SnakeHead>(MapObjectType.SnakeHead).ToList();
            Assert.Equal(new[] { 502, 503 }, heads.Select(h => h.TypeId).OrderBy(t => t));
            // The two new heads share the 70 health the snake had left, and no tail remains.
            Assert.Equal(70, heads.Sum(h => h.Health));
            Assert.Empty(Map.Q.Filter(MapObjectType.SnakeTail).ToList());
        }
    }
}
