/*
 * Runs one game session on a grid. The constructor builds tiles, map objects and a shared Context
 * from a JSON config. SetRenderer connects a renderer to that context and to the static Q helper,
 * and Start queues the opening animations and the first wait for input. Each input given to
 * FeedPlayerInput is recorded and then buys a skill, ends the mission, or drives the hero or a
 * skill. After that, FieldMove plays one turn of objects, the hero and monsters, and checks for
 * defeat or victory. Every visual step is appended to the context's action chain, so SetRenderer
 * must run before Start or FeedPlayerInput.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.dialogue;
using coregame.engine.ext;
using coregame.engine.input;
using coregame.engine.kino;
using coregame.engine.mapobject;
using coregame.engine.mapobject.mod;
using coregame.engine.mapobject.pool;
using coregame.engine.pathfinder;
using coregame.engine.skill;
using coregame.engine.tile;
using library.tutorialItem.tutorialItem;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;
using Character = coregame.engine.mapobject.impl.Character;
using Context = coregame.engine.ctx.Context;
using coregame.engine.mapobject.impl;
using coregame.engine.mission;
using coregame.engine.robo;

namespace coregame.engine
{
    public class CoreEngine : ICoreEngine
    {
        /// <summary>
        /// Read from the config only in raid mode and passed to SpawnRaid; it stays 0 otherwise.
        /// </summary>
        private readonly int _timeout;
        private readonly Context _ctx;

        private List<string> GetPlayerMoves()
        {
            return _ctx.PlayerMoves;
        }

        /// <summary>
        /// "field" holds one tile-info id per cell in row-major order and is expected to have
        /// width*height entries. Each "items" entry needs x and y inside the grid. A Hero item is
        /// expected, because Start and every turn dereference the hero.
        /// </summary>
        public CoreEngine(JSONNode config, Boolean raid)
        {
            int width = config["width"].AsInt;
            int height = config["height"].AsInt;
            int stageId = config["stageId"].AsInt;

            if (raid)
            {
                _timeout = config["timeout"].AsInt;
            }

            SpeedUpCost = config["speedUpRechargeCost"].AsInt;

            MapManager mapMgr = new MapManager(width, height);

            var tileInfos = new Dictionary<int, TileInfo>();
            // Tile infos are keyed by id, so a later entry with the same id replaces an earlier
            // one.
            foreach (JSONNode node in config["tiles"].AsArray)
            {
                var tileInfo = new TileInfo(node);
                tileInfos[tileInfo.Id] = tileInfo;
            }

            var map = new Tile[width * height];
            // Cell k sits at x = k % width and y = k / width; with width 5, k = 7 gives (2, 1). A
            // field id that is missing from "tiles" makes the dictionary indexer throw
            // KeyNotFoundException.
            for (var k = 0; k < config["field"].AsArray.Count; k++)
            {
                map[k] = new Tile(k % width, k / width, k, tileInfos[config["field"].AsArray[k].AsInt], mapMgr);
            }

            var protoPool = new ProtoPool(config["prototypes"]);

            var idPool = new Dictionary<int, MapObject>();
            Hero hero = null;
            foreach (JSONNode node in config["items"].AsArray)
            {
                int tileX = node["x"].AsInt;
                int tileY = node["y"].AsInt;

                var mapObject = MapObject.FromJson(node, protoPool);
                // A snake head is placed through InitSplit with the proto pool rather than through
                // MoveToLocation.
                if (mapObject.GetMapObjectType() == MapObjectType.SnakeHead)
                {
                    ((SnakeHead)mapObject).InitSplit(map[tileX + tileY * width], protoPool);
                }
                else
                {
                    mapObject.MoveToLocation(map[tileX + tileY*width]);
                }

                if (mapObject.GetMapObjectType() == MapObjectType.Hero)
                {
                    // If several Hero items appear, the last one becomes the context's hero.
                    hero = (Hero) mapObject;
                }

                // Items sharing an Id overwrite each other in the pool.
                idPool[mapObject.Id] = mapObject;
            }

            // The Random is seeded from the config, so draws made through the context repeat for
            // the same seed. The Context constructor also stores itself in Context.Instance, which
            // the tile and action helpers use.
            _ctx = new Context(width, height, stageId, map, hero, new Random(config["randomSeed"].AsInt),
                idPool, new MissionManager(config["mission"]), new BubbleManager(config["bubbles"]),
                new SkillManager(config["skills"], config["skillRecharge"]), protoPool, mapMgr, raid);

            // Neighbours are linked only after the Context exists, since InitializeNeighbours
            // takes it as an argument.
            foreach (Tile tile in map)
            {
                tile.InitializeNeighbours(_ctx);
            }
        }

        public List<Skill> Skills
        {
            get { return _ctx.SkillManager.SkillsList; }
        }

        public int Stage
        {
            get { return _ctx.StageId; }
        }

        public int SpeedUpCost { get; private set; }

        public void FeedPlayerInput(PlayerInput input)
        {
            if (input == PlayerInput.Auto)
            {
                // Auto asks Robo for the move; a null result is handled just below.
                input = Robo.GetInput(_ctx);
            }

            // robo wait chainable
            if (input == null)
            {
                // Turns the renderer's autopilot off and waits for a manual input.
                _ctx.Then(_ctx.Renderer.RunAutopilot(false));
                WaitPlayerInput();
                return;
            }

            // A rejected input is neither recorded nor acted on; the engine only queues another
            // wait.
            if (input == _ctx.WrongInput || _ctx.InputManager.ShouldSkipInput(input))
            {
                WaitPlayerInput();
                return;
            }

            // Recorded before dispatch, so purchases and Complete also appear in the move list
            // passed to CompleteMission.
            _ctx.RecordPlayerMove(input.Code);

            // A purchase uses up the input without a field turn. A free one counts as a watched
            // video, and any other spends SpeedUpCost rubies in the statistics. WrongInput is left
            // unchanged on this path.
            if (input.BuySkillId > 0)
            {
                _ctx.SkillManager.BuySkill(input, _ctx);
                if (input.IsFree)
                {
                    _ctx.StatMgr.WatchVideo();
                }
                else
                {
                    _ctx.StatMgr.SpendRubies(SpeedUpCost);
                }
                return;
            }

            _ctx.WrongInput = null;

            // Complete ends the mission at any time in raid mode, and in other modes only once the
            // main mission is done; otherwise it falls through and is handled like any other
            // input.
            if (input == PlayerInput.Complete)
            {
                if (_ctx.GameMode == support.GameMode.Raid ||
                    _ctx.MissionMgr.Status == CompleteStatus.CompletedMain)
                {
                    // The victory status is written only in field mode; the raid path does not set
                    // it here.
                    if (_ctx.GameMode == support.GameMode.Field)
                    {
                        _ctx.StatMgr.SetString("status", "victory");
                    }
                    _ctx.Then(_ctx.KinoManager.OnMissionEnd(_ctx));
                    _ctx.Then(_ctx.Renderer.CompleteMission(true, GetPlayerMoves()));
                    _ctx.Renderer.Log(_ctx.StatMgr.GetJson());

                    return;
                }
            }

            // Queued first, so the zoom plays before the hero's or the skill's animations.
            _ctx.Then(_ctx.Renderer.Zoom(true));

            // Inputs that carry a skill type run that skill; moves and all other inputs go to the
            // hero.
            if (input.SkillType != SkillType.None)
            {                
                _ctx.Then(_ctx.SkillManager.ProcessUseSkillInput(input.SkillType, _ctx));
            }
            else
            {
                _ctx.Hero.Act(input, _ctx);
            }

            // Raid progress is updated right after the player's action and before the world turn.
            UpdateRaidProgress();
            FieldMove();
        }

        /// <summary>
        /// Order matters here: the context gets the renderer and its initial chainable first, Q's
        /// static renderer is set next, and only then does the renderer receive the context.
        /// </summary>
        public void SetRenderer(IRenderer renderer)
        {
            _ctx.SetRenderer(renderer, false);
            
            Q.SetRenderer(renderer);
            
            renderer.InitContext(_ctx);
        }

        public void AddScenario(TutorialItemInMission item)
        {
            _ctx.KinoManager.AddScenario(item);
        }

        public void Start()
        {
            _ctx.StatMgr.SetString("status", "uncomplete");
            // Converts the hero's speed to a percentage, with 100 as the minimum. Adding 0.1
            // absorbs floating-point error before truncation: 1.15 * 100 evaluates to 114.999...,
            // and adding 0.1 truncates to 115. A speed of 0.8 gives 80, which is raised to 100.
            int movementSpeed = (int) (_ctx.Hero.GetMovementSpeed()*100d + 0.1);
            if (movementSpeed < 100)
            {
                movementSpeed = 100;
            }
            // Raid mode spawns only the first mission, together with the timeout; field mode
            // spawns all missions at the hero's tile.
            if (_ctx.GameMode == support.GameMode.Raid)
            {
                _ctx.Then(_ctx.Renderer.SpawnRaid(_ctx.Me, _ctx.MissionMgr.Missions[0], _timeout, _ctx.Width, _ctx.Height, movementSpeed));
            }
            else
            {
                _ctx.Then(_ctx.Renderer.SpawnField(_ctx.Hero.Location, _ctx.MissionMgr.Missions, _ctx.Width, _ctx.Height, movementSpeed));
            }
            
            UpdateRaidProgress();

            _ctx.Then(_ctx.KinoManager.OnMissionStart(_ctx));
            
            // Lifts the fog around the hero's tile with radius 1 before the first input.
            _ctx.Then(Action.OpenMap(_ctx.Me, 1));

            WaitPlayerInput();
        }

        public string GetJsonStatistics()
        {
            return _ctx.StatMgr.GetJson();
        }

        /// <summary>
        /// Plays one world turn after the player's action and ends by queuing another wait. The
        /// listed non-monster objects take their turns, the hero attacks if alive, and then all
        /// living monsters turn and attack as one WhenAll group. Boosts then tick for monsters
        /// still alive and for the hero, and the outcome is checked last.
        /// </summary>
        private void FieldMove()
        {
            // Only these object types take a turn here; monsters, bosses and snake heads are
            // handled separately below.
            MapObjectType[] types =
                {
                    MapObjectType.Npc,
                    MapObjectType.Chest,
                    MapObjectType.Teleport,
                    MapObjectType.Trap,
                    MapObjectType.Potion,
                    MapObjectType.MissionItem,
                    MapObjectType.Fountain,
                    MapObjectType.Barrel,
                    MapObjectType.Net,
                    MapObjectType.LightningSpot
                };

            // npc turn
            clinq.Map.Q.Filter(types).ForEach(obj => _ctx.Then(obj.Turn(_ctx)));

            if (_ctx.Hero.IsAlive())
            {
                _ctx.Then(_ctx.Hero.Attack(_ctx));
            }
            UpdateRaidProgress();

            // monster turn and attack
            List<MapObject> monsters =
                clinq.Map.Q.Filter(
                    new[] {MapObjectType.Monster, MapObjectType.Boss, MapObjectType.SnakeHead}).ToList();

            var chainables =
                monsters.Where(e => ((Character) e).IsAlive())
                    .Select(m => m.Turn(_ctx).Then(((Character) m).Attack(_ctx))).ToList();

            // When no monster is alive, WhenAll is not called at all.
            if (chainables.Count > 0)
            {
                _ctx.WhenAll(chainables.ToArray());                
            }

            foreach (MapObject monster in monsters)
            {
                if (((Character) monster).IsAlive())
                {
                    _ctx.Then(((Character) monster).BoostsTick(_ctx));
                }
            }

            _ctx.Then(_ctx.Hero.BoostsTick(_ctx));

            UpdateRaidProgress();

            // Defeat is checked before mission status, so a dead hero loses even when every
            // mission is complete. CompletedMain only lets the player send Complete.
            if (!_ctx.Hero.IsAlive())
            {
                _ctx.StatMgr.SetString("status", "defeat");
                _ctx.Renderer.Log(_ctx.StatMgr.GetJson());

                _ctx.Then(_ctx.KinoManager.OnMissionEnd(_ctx));
                _ctx.Then(_ctx.Renderer.CompleteMission(false, GetPlayerMoves()));
            }
            else if (_ctx.MissionMgr.Status == CompleteStatus.CompletedAll)
            {
                _ctx.StatMgr.SetString("status", "victory");
                _ctx.Renderer.Log(_ctx.StatMgr.GetJson());

                _ctx.Then(_ctx.KinoManager.OnMissionEnd(_ctx));
                _ctx.Then(_ctx.Renderer.CompleteMission(true, GetPlayerMoves()));
            }
            else if (_ctx.MissionMgr.Status == CompleteStatus.CompletedMain)
            {
                _ctx.Renderer.AllowComplete();
            }

            // Energy is added and a new wait is queued in every outcome, including defeat and
            // victory.
            _ctx.SkillManager.AddEnergy(_ctx);

            WaitPlayerInput();
        }

        private void UpdateRaidProgress()
        {
            _ctx.MissionMgr.UpdateRaidProgress(_ctx);
        }

        /// <summary>
        /// Queues a one-frame skip and then the renderer's wait, handing it this engine.
        /// </summary>
        private void WaitPlayerInput()
        {
            _ctx.Then(_ctx.Renderer.SkipFrames(1));
            _ctx.Then(_ctx.Renderer.WaitPlayerInput(this));
        }
    }
}
