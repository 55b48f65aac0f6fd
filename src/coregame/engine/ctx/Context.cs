/*
 * Holds the state of one game: the grid, the hero, the managers, one seeded random source, and the
 * tail of the queued renderer actions. One constructor builds a field or raid game and the other
 * builds a PvP game. Each stores itself in the static Instance, which helpers without a context
 * argument use. SetRenderer must run before Then, WhenAll or Fork, because those extend the
 * chainable it installs.
 */
using System;
using System.Collections.Generic;
using coregame.engine.dialogue;
using coregame.engine.effect;
using coregame.engine.input;
using coregame.engine.inventory;
using coregame.engine.kino;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.mapobject.pool;
using coregame.engine.mission;
using coregame.engine.pathfinder;
using coregame.engine.skill;
using coregame.engine.stat;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.pvp;
using utils.SimpleJSON;
using utils.lang;

namespace coregame.engine.ctx
{
    public class Context
    {
        /// <summary>
        /// Points to the most recently constructed context.
        /// </summary>
        public static Context Instance;

        public int Height { get; private set; }
        public int Width { get; private set; }

        private readonly List<string> _playerMoves = new List<string>();

        public List<string> PlayerMoves
        {
            get { return _playerMoves; }
        }

        private readonly BubbleManager _bubbleManager;

        /// <summary>
        /// Filled from the config items and keyed by map object id.
        /// </summary>
        public Dictionary<int, MapObject> IdPool;
        private readonly Hero _hero;
        private readonly Tile[] _map;
        private readonly MissionManager _missionMgr;
        public readonly int StageId;
        public readonly Rewards PvpReward;

        private readonly PathFinder _pathFinder;
        private readonly Random _rnd;
        private readonly SkillManager _skillManager;
        public readonly MapManager MapMgr;
        public readonly ProtoPool _protoPool;
        public readonly List<Fighter> Fighters;
        public readonly int TargetTeam;

        private readonly StatisticsManager _statMgr = new StatisticsManager();
        private readonly KinoManager _kinoManager = new KinoManager();
        private readonly InputManager _inputManager = new InputManager();
        private readonly Inventory _inventory = new Inventory();

        public Tile[] Map
        {
            get { return _map; }
        }

        public Hero Hero
        {
            get { return _hero; }
        }

        public Tile Me
        {
            get { return _hero.Location; }
        }

        public IRenderer Renderer { get; private set; }

        public MissionManager MissionMgr
        {
            get { return _missionMgr; }
        }

        public BubbleManager BubbleManager
        {
            get { return _bubbleManager; }
        }

        public SkillManager SkillManager
        {
            get { return _skillManager; }
        }

        public PathFinder PathFinder
        {
            get { return _pathFinder; }
        }

        public StatisticsManager StatMgr
        {
            get { return _statMgr; }
        }

        public KinoManager KinoManager
        {
            get { return _kinoManager; }
        }

        public InputManager InputManager
        {
            get { return _inputManager; }
        }

        public Inventory Inventory
        {
            get { return _inventory; }
        }

        public JSONNode GetPrototype(int prototypeId)
        {
            return _protoPool[prototypeId];
        }

        /// <summary>
        /// Tail of the queued action sequence; it starts as the renderer's initial chainable.
        /// </summary>
        private Chainable _lastAction;
        public GameMode GameMode;

        public Context(int width, int height, int stageId, Tile[] map, Hero hero, Random rnd,
            Dictionary<int, MapObject> idPool, MissionManager missionMgr, BubbleManager bubbleManager,
            SkillManager skillManager, ProtoPool protoPool, MapManager mapManager, Boolean raid)
        {
            Width = width;
            Height = height;
            StageId = stageId;
            _rnd = rnd;
            _map = map;
            IdPool = idPool;
            _missionMgr = missionMgr;
            _bubbleManager = bubbleManager;
            _skillManager = skillManager;
            _pathFinder = new PathFinder(this);
            _protoPool = protoPool;
            _hero = hero;
            MapMgr = mapManager;

            Instance = this;

            GameMode = raid ? GameMode.Raid : GameMode.Field;
        }

        /// <summary>
        /// A PvP game leaves the hero, missions, bubbles, proto pool and stage id unset.
        /// </summary>
        public Context(int width, int height, Tile[] map, Random rnd, List<Fighter> fighters,
            SkillManager skillManager, Rewards pvpReward, int targetTeam, MapManager mapManager)
        {
            Width = width;
            Height = height;
            _map = map;
            _rnd = rnd;
            _skillManager = skillManager;
            _pathFinder = new PathFinder(this);
            Fighters = fighters;
            PvpReward = pvpReward;
            TargetTeam = targetTeam;
            MapMgr = mapManager;

            Instance = this;

            GameMode = GameMode.Pvp;
        }
        
        /// <summary>
        /// Counts recorded moves, so it stays equal to PlayerMoves.Count.
        /// </summary>
        public int MoveNumber { get; private set; }

        public void SetRenderer(IRenderer renderer, Boolean pvp)
        {
            Renderer = renderer;

            _lastAction = renderer.GetInitialChainable(pvp);
        }

        public void RecordPlayerMove(string playerMove)
        {
            _playerMoves.Add(playerMove);            
            MoveNumber++;
        }

        public bool RandomBool(double p)
        {
            // Next() lies in [0, int.MaxValue), so the ratio is in [0, 1). With p = 0.25 the
            // result is true about a quarter of the time; p <= 0 never gives true, and p >= 1
            // always does.
            return _rnd.Next()/(double) int.MaxValue < p;
        }

        public int RandomInt(int range)
        {
            // Returns a value from 0 to range - 1; range must be positive.
            return _rnd.Next()%range;
        }

        public T RandomItem<T>(List<T> items)
        {
            // items must not be empty.
            return items[_rnd.Next()%items.Count];
        }

        /// <summary>
        /// Row-major lookup: with width 10, (3, 2) maps to index 23. Coordinates outside the grid
        /// give null instead of throwing.
        /// </summary>
        public Tile GetTileOrNullAt(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height) return null;
            else return _map[x + y * Width];
        }

        public void Then(Chainable chainable)
        {
            // Appends to the current tail and makes the new chainable the tail, so successive
            // calls build a sequence.
            _lastAction.Then(chainable);
            _lastAction = chainable;
        }

        public void WhenAll(params Chainable[] chainables)
        {
            // Attaches the group to the current tail without moving the tail; Fork below does the
            // same.
            _lastAction.WhenAll(chainables);
        }

        public void Fork(Chainable chainable)
        {
            _lastAction.Fork(chainable);
        }

        /// <summary>
        /// FeedPlayerInput ignores an input equal to this value, and clears it once a non-purchase
        /// input is accepted.
        /// </summary>
        public PlayerInput WrongInput { get; set; }
    }
}
