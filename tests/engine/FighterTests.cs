/*
 * Runs PvP fighters through a whole fight on a hand-built 5x7 sea board, with one theory case per
 * fighter skill. Four fighters alternate between two teams, get the same skill and stats, and are
 * placed in the bottom and top rows. A Context with a fixed random seed and a recording renderer
 * drives the turns: each fighter in list order first ticks its skill and then, if still alive,
 * takes its turn, until one team is gone or 200 turns pass. The checks then look for a cast skill,
 * a death and a wiped team.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject;
using coregame.engine.skill;
using coregame.engine.tile;
using coregame.pvp;
using utils.lang;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.engine
{
    /// <summary>
    /// PvP fighters on the 5x7 board, set up as PvpEngine does (it joins the build with the battle
    /// screen).
    /// </summary>
    [Collection("engine")]
    public class FighterTests
    {
        [Theory]
        [InlineData("sniper", "25,4")]
        [InlineData("napalm", "12,2,2")]
        [InlineData("poison", "3,2,8")]
        [InlineData("shaman", "3,2,0")]
        [InlineData("lightning", "2,3,20,10,5")]
        [InlineData("tripleshot", "10,3")]
        [InlineData("ram", "2,1,15")]
        public void FightersUseTheirSkillsAndFightUntilOneSideIsDown(string skill, string args)
        {
            var mapMgr = new MapManager(5, 7);
            var sea = new TileInfo(JSON.Parse("{\"id\":1,\"terrainType\":\"sea\",\"assetKeyBase\":\"sea\"}"));
            // Tile i sits at x = i % 5, y = i / 5, so the 35 tiles cover the 5-wide, 7-high board
            // row by row.
            var tiles = Enumerable.Range(0, 35).Select(i => new Tile(i % 5, i / 5, i, sea, mapMgr)).ToArray();
            var fighters = new List<Fighter>();
            for (var i = 0; i < 4; i++)
            {
                // Fighters 0 and 2 play for team 1, fighters 1 and 3 for team 2.
                var team = i % 2 + 1;
                var json = ("{'id':" + (101 + i) + ",'typeId':" + (5001 + i) + ",'team':" + team + ",'turnOrder':" + i +
                            ",'level':5,'health':90,'attack':18,'armor':1,'critMultiplier':1.5,'attackSpeed':1.0,'radius':1," +
                            "'skill':{'skillId':" + (21 + i) + ",'type':'" + skill + "','cap':2,'params':[" + args + "]}}").Replace('\'', '"');
                var fighter = new Fighter(JSON.Parse(json));
                // Team 1 takes tiles 31 and 33 in the bottom row and team 2 takes tiles 2 and 4 in
                // the top row, i.e. (1,6), (3,6), (2,0) and (4,0).
                fighter.MoveToLocation(tiles[1 + i + (team == 1 ? 30 : 0)]);
                fighters.Add(fighter);
            }

            var ctx = new Context(5, 7, tiles, new coregame.engine.Random(777), fighters,
                new SkillManager(null, JSON.Parse("{\"kill\":3,\"step\":1,\"attack\":1,\"receiveDamage\":1}")),
                new Rewards(new List<Pair<int, int>>()), 1, mapMgr);
            foreach (var tile in tiles)
            {
                // Neighbours are set up only once the context exists, because each tile reads the
                // board from it.
                tile.InitializeNeighbours(ctx);
            }

            var r = new Recorder();
            ctx.SetRenderer(r, true);
            // Both the context and Q get the recorder, so every renderer call from either ends up
            // in r.Calls.
            Q.SetRenderer(r);

            // The 200-turn limit ends the loop even if neither side falls.
            for (var turn = 0; turn < 200 && fighters.Any(f => f.Team == 1 && f.IsAlive()) && fighters.Any(f => f.Team == 2 && f.IsAlive()); turn++)
            {
                // Turns go round the list, which matches each fighter's turnOrder.
                var fighter = fighters[turn % 4];
                // A skill tick can return null; the empty step keeps the chain going.
                ctx.Then(fighter.SkillTick(ctx) ?? r.Empty());
                // A fighter killed during its own skill tick skips its turn.
                if (fighter.IsAlive())
                {
                    ctx.Then(fighter.Turn(ctx));
                }
            }

            // A cast spends the skill (0) before it is shown; lightning shows its bolts instead.
            Assert.Contains(r.Calls, c => c.StartsWith("SkillNode") && c.EndsWith("=0") || c.EndsWith("ani.lightning"));
            Assert.Contains(fighters, f => !f.IsAlive());
            // Every dead fighter must show -1 as its skill amount.
            Assert.All(fighters.Where(f => !f.IsAlive()), f => Assert.Equal(-1, f.Skill.Amount));
            Assert.True(fighters.Where(f => f.Team == 1).All(f => !f.IsAlive()) || fighters.Where(f => f.Team == 2).All(f => !f.IsAlive()));
        }
    }
}
