/*
 * Builds a fixed 5×7 battle from a JSON config and replays the whole fight in one call, queuing
 * animations on the context and returning the outcome as JSON. The config supplies the tiles, the
 * field layout, the fighters, the random seed and the skill recharge settings. The constructor
 * builds the tiles, fighters and the Context they share. SetRenderer must then be called before
 * Start, because Start reads _ctx.Renderer for every step it queues. Start takes fighters in
 * TurnOrder, round-robin, until one team has no living fighter or the move budget is used up, and
 * then scores both teams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.engine.clinq;
using coregame.renderer.header;
using utils.SimpleJSON;
using utils.lang;
using coregame.engine.ext;
using state;
using system;

namespace coregame.pvp
{
    public class PvpEngine
    {
        public const int Version = 10;

        private Context _ctx;
        private int _maxMoves;

        /// <summary>
        /// Either 1 or 2, taken from "showFor". It picks which fighters' skills are exposed, and
        /// which fighters are left out of the spawn list.
        /// </summary>
        private int _targetTeam;
        /// <summary>
        /// Attacker and defender stay null unless the config has both keys. They are passed to
        /// SpawnPvp as they are.
        /// </summary>
        private PlayerInfo _attacker;
        private PlayerInfo _defender;

        /// <summary>
        /// A nonzero value makes Start queue the completion screen. Place delta and rewards are
        /// only forwarded there.
        /// </summary>
        private readonly int _winTeam;
        private readonly int _deltaPlace;
        private readonly List<Pair<int, int>> _rewards;

        public PvpEngine(JSONNode config, int winTeam, int deltaPlace, List<Pair<int, int>> rewards)
        {
            _winTeam = winTeam;
            _deltaPlace = deltaPlace;
            _rewards = rewards;

            var width = 5;
            var height = 7;
            _maxMoves = config["maxMoves"].AsInt;

            string target = config["showFor"].Value;

            if (target == "team1")
            {
                _targetTeam = 1;
            }
            else if (target == "team2")
            {
                _targetTeam = 2;
            }
            else
            {
                throw new Exception("'showFor' should be team1 or team2");
            }

            // Both keys must be present; one without the other leaves both null.
            if (config["attacker"] != null && config["defender"] != null)
            {
                _attacker = new PlayerInfo(config["attacker"]);
                _defender = new PlayerInfo(config["defender"]);
            }

            var mapManager = new MapManager(width, height);

            var tilesConfig = new Dictionary<int , TileInfo>();

            // Tiles are keyed by Id, so a later entry with the same Id replaces an earlier one.
            foreach (var tileDesc in config["tiles"].AsArray)
            {
                var tileInfo = new TileInfo(tileDesc);
                tilesConfig[tileInfo.Id] = tileInfo;
            }

            // "field" is row-major: entry i becomes column i % width and row i / width, so i = 12
            // gives (2, 2). Every slot should be filled, because every tile gets
            // InitializeNeighbours below, and an id missing from "tiles" throws
            // KeyNotFoundException.
            var tiles = new Tile[width * height];
            for (var i = 0; i < config["field"].AsArray.Count; i++)
            {
                tiles[i] = new Tile(i % width, i / width, i, tilesConfig[config["field"].AsArray[i].AsInt], mapManager);
            }

            var fighters = new List<Fighter>();

            foreach (var fighterDesc in config["fighters"].AsArray)
            {
                // The fighter's tile comes from the same row-major index: x = 1, y = 2 gives slot
                // 11.
                var location = tiles[fighterDesc["x"].AsInt + fighterDesc["y"].AsInt * width];

                var fighter = new Fighter(fighterDesc);
                fighter.MoveToLocation(location);

                fighters.Add(fighter);
            }

            // A null rewards list becomes an empty one for the context, while _rewards itself
            // stays null and reaches CompletePvp as null.
            _ctx = new Context(width, height, tiles, new engine.Random(config["randomSeed"].AsInt), fighters, new SkillManager(null, config["skillRecharge"]), new Rewards(rewards ?? new List<Pair<int, int>>()), _targetTeam, mapManager);

            // Neighbours are linked only after the context exists, because InitializeNeighbours
            // needs it.
            foreach (var tile in tiles)
            {
                tile.InitializeNeighbours(_ctx);
            }
        }

        public void SetRenderer(IRenderer renderer)
        {
            _ctx.SetRenderer(renderer, true);
            Q.SetRenderer(renderer);

            renderer.InitContext(_ctx);
        }

        /// <summary>
        /// The target team's skills, in the same TurnOrder that Start uses.
        /// </summary>
        public List<Skill> Skills
        {
            get
            {
                return
                    _ctx.Fighters.Where(f => f.Team == _targetTeam)
                        .OrderBy(f => f.TurnOrder)
                        .Select(f => f.Skill)
                        .ToList();
            }
        }

        public string Start()
        {
            // Sorted once. The loop index i walks this list cyclically.
            var orderedFighters = _ctx.Fighters.OrderBy(f => f.TurnOrder).ToList();

            // Tile (2, 3) is the middle of the 5×7 grid. Only the type ids of the other team's
            // fighters are passed.
            _ctx.Then(_ctx.Renderer.SpawnPvp(
                _ctx.GetTileOrNullAt(2, 3),
                orderedFighters.Where(f => f.Team != _targetTeam).Select(f => f.TypeId).ToList(),
                _ctx.Width,
                _ctx.Height,
                _attacker,
                _defender
            ));

            // The move counter starts at the configured maximum.
            _ctx.Then(_ctx.Renderer.UpdateHeaderParam(PvpHeader.ID_MOVES, _maxMoves));

            // Each tile's fog removal is forked rather than chained with Then.
            foreach (var tile in _ctx.Map)
            {
                _ctx.Fork(tile.RemoveFog());
            }

            Map.Q.ForEach(t => _ctx.Fork(t.Show(_ctx)));

            var moves = _maxMoves;
            var i = 0;

            while (true)
            {
                // The skill tick is queued before the alive check, so it also runs for a dead
                // fighter. A null tick queues nothing.
                var skillTick = orderedFighters[i].SkillTick(_ctx);

                if (skillTick != null)
                {
                    _ctx.Then(skillTick);
                }

                // Team 1 counts as allies and any other team as enemies, whatever _targetTeam is.
                var anyAlliesAlive = false;
                var anyEnemiesAlive = false;

                foreach (var fighter in orderedFighters)
                {
                    if (fighter.IsAlive())
                    {
                        if (fighter.Team == 1)
                        {
                            anyAlliesAlive = true;
                        }
                        else
                        {
                            anyEnemiesAlive = true;
                        }
                    }
                }

                // This is checked before the current fighter acts, so the loop stops as soon as
                // one side is wiped out.
                if (!anyAlliesAlive || !anyEnemiesAlive)
                {
                    break;
                }

                // Dead fighters are skipped and use no move.
                if (orderedFighters[i].IsAlive())
                {
                    _ctx.Then(orderedFighters[i].Turn(_ctx));
                    moves--;
                    _ctx.Then(_ctx.Renderer.UpdateHeaderParam(PvpHeader.ID_MOVES, moves));

                    // With maxMoves = 3 the loop stops after three living turns. With 0 or less,
                    // moves never equals 0 here, so only a wiped-out team ends the loop.
                    if (moves == 0)
                    {
                        break;
                    }
                }

                i++;

                // After each full pass over the list, a 4-frame pause is queued and the index
                // wraps to 0.
                if (i == orderedFighters.Count)
                {
                    _ctx.Then(_ctx.Renderer.SkipFrames(4));

                    i = 0;
                }
            }

            if (_winTeam != 0)
            {
                _ctx.Then(_ctx.Renderer.SkipFrames(1));
                _ctx.Then(_ctx.Renderer.CompletePvp(orderedFighters, _targetTeam, _winTeam, _deltaPlace, _rewards));
            }

            // Each living fighter scores 1,000,000 plus its health, so the number of survivors
            // outweighs health. For example, two survivors at 10 hp (2,000,020) beat one at 900 hp
            // (1,000,900).
            var value1 = 0;
            var value2 = 0;

            foreach (var fighter in orderedFighters)
            {
                var val = 0;

                if (fighter.IsAlive())
                {
                    val += 1000000 + fighter.Health;
                }

                if (fighter.Team == 1)
                {
                    value1 += val;
                }
                else
                {
                    value2 += val;
                }
            }

            // The result is 1 if team 1 scores higher, 2 if the other team does, and 0 on a tie,
            // such as when both sides are wiped out. It does not depend on _winTeam.
            var result = value1 > value2 ? 1 : value1 == value2 ? 0 : 2;

            return new JSONObject
            {
                {"result", result}
            }.ToString();
        }
    }
}
