/*
 * Shared setup for the engine tests: a serial collection, a recorded step, a renderer that writes
 * calls as text, and a builder of mission configs. The usual order is Cfg.Field, optional edits to
 * the returned JSON, then Cfg.Start, which returns a Recorder. Recorder.Play or Cfg.Idle then
 * feeds inputs one per wait, and Cfg.Ctx and Cfg.Obj read the results from the static context.
 * Because every renderer call becomes one line of Calls, tests compare those lines directly, and a
 * replay can be checked line for line.
 */
using System.Collections.Generic;
using System.Linq;
using coregame;
using coregame.engine;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.mission;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.pvp;
using library.tutorialItem;
using utils.lang;
using utils.SimpleJSON;
using Xunit;
using PlayerInput = coregame.engine.input.PlayerInput;

namespace Game.Tests.engine
{
    /// <summary>
    /// The engine keeps its context, map and renderer in statics, so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// A recorded step; it keeps what the engine hangs on it and plays nothing.
    /// </summary>
    public class Step : Chainable
    {
        /// <summary>
        /// Everything the engine chains onto this step, in the order it was added; nothing here
        /// ever runs it.
        /// </summary>
        public readonly List<Chainable> Next = new List<Chainable>();

        /// <summary>
        /// Each method returns this step itself, so further chaining keeps landing on the same
        /// list.
        /// </summary>
        public override Chainable QThen(Chainable next) { Next.Add(next); return this; }
        public override Chainable QFork(Chainable other) { Next.Add(other); return this; }
        public override Chainable QWhenAll(Chainable[] others) { Next.AddRange(others); return this; }
    }

    /// <summary>
    /// Writes each renderer call as a line; its input-wait step hands the scripted inputs to the
    /// engine, one per wait.
    /// </summary>
    public class Recorder : IRenderer
    {
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The engine whose wait is pending; it is set by WaitPlayerInput and cleared once an input
        /// is handed over.
        /// </summary>
        private ICoreEngine _waiting;

        /// <summary>
        /// Every recorded call gets its own new step, so chains hung on different calls never share
        /// a Next list.
        /// </summary>
        private Chainable R(string call)
        {
            Calls.Add(call);
            return new Step();
        }

        public bool Waiting => _waiting != null;
        /// <summary>
        /// Matching is by prefix, so Count("Hide 2") also counts "Hide 20".
        /// </summary>
        public int Count(string call) => Calls.Count(c => c.StartsWith(call));

        public void Play(params PlayerInput[] inputs)
        {
            foreach (var input in inputs)
            {
                // Each input needs a pending wait; if the engine has not asked for input again,
                // the next scripted input fails here with its code in the message.
                Assert.True(Waiting, "no input wait before " + input.Code);
                var engine = _waiting;
                // Clearing before the feed lets a wait that is requested during the feed stand,
                // where clearing after it would erase that new wait.
                _waiting = null;
                engine.FeedPlayerInput(input);
            }
        }

        public Chainable WaitPlayerInput(ICoreEngine engine)
        {
            _waiting = engine;
            return R("Wait");
        }

        /// <summary>
        /// The initial step is not logged, so logs begin with the first real call.
        /// </summary>
        public Chainable GetInitialChainable(bool pvp) => new Step();
        public void InitContext(Context ctx) { }
        public Chainable SpawnField(Tile c, List<MissionEntry> goals, int w, int h, int s) => R("SpawnField " + goals.Count);
        public Chainable SpawnRaid(Tile c, MissionEntry boss, int timeout, int w, int h, int s) => R("SpawnRaid " + boss.Required + " " + timeout);
        public Chainable SpawnPvp(Tile c, List<int> e, int w, int h, PlayerInfo a, PlayerInfo d) => R("SpawnPvp");
        public Chainable CompleteMission(bool success, List<string> moves) => R("CompleteMission " + success + " " + string.Join(",", moves));
        public Chainable CompletePvp(List<Fighter> f, int forTeam, int win, int delta, List<Pair<int, int>> r) => R("CompletePvp");
        public Chainable RunAutopilot(bool enabled) => R("RunAutopilot " + enabled);
        public Chainable Zoom(bool normal) => R("Zoom");
        public Chainable SkipFrames(int count) => R("SkipFrames");
        public Chainable UpdateHeaderParam(int id, int value) => R("Header " + id + "=" + value);
        public Chainable ShowMapObject(MapObject o) => R("Show " + o.Id);
        public Chainable HideMapObject(MapObject o) => R("Hide " + o.Id);
        public Chainable UpdateMapObject(MapObject o) => R("Update " + o.Id);
        public Chainable ShowReward(List<int> typeIds, Tile l, bool pvp) => R("Reward " + string.Join(",", typeIds));
        public Chainable InvalidHeroMove(Character hero, int x, int y) => R("InvalidMove " + x + "," + y);
        public Chainable HeroMove(Character hero, Tile d) => R("HeroMove " + d.X + "," + d.Y);
        public Chainable EnemyMove(MapObject o, Tile d, bool animated = true) => R("EnemyMove " + o.Id + " " + d.X + "," + d.Y);
        public Chainable PushEnemy(MapObject o, Tile to) => R("Push " + o.Id + " " + to.X + "," + to.Y);
        public Chainable CameraMove(int x, int y) => R("Camera " + x + "," + y);
        /// <summary>
        /// A hit of 5 with a critical strike on tile (2,0) logs as "Attack 2,0 5 crit " followed by
        /// the attack type's animation.
        /// </summary>
        public Chainable Attack(Tile from, Tile to, Damage d, AttackType t) => R("Attack " + to.X + "," + to.Y + " " + d.Value + (d.IsCrit ? " crit" : "") + (d.IsDodge ? " dodge" : "") + " " + t.Animation);
        public Chainable HealCharacter(MapObject o) => R("Heal " + o.Id);
        public Chainable ShowStoryDialog(string key, string npc, bool left) => R("Dialog " + key);
        /// <summary>
        /// Only an AniEffect contributes its asset key; any other effect logs as "Effect " with
        /// nothing after it.
        /// </summary>
        public Chainable ShowEffect(UiEffect e, Tile where = null) => R("Effect " + (e as AniEffect)?.AssetKey);
        public Chainable Wait(double duration) => R("Pause");
        public Chainable SetTileHighlight(int color, Tile t) => R("Highlight " + t.X + "," + t.Y + "=" + color);
        public Chainable UpdateTileBase(Tile t) => R("TileBase " + t.X + "," + t.Y);
        /// <summary>
        /// Logged as "SkillNode id=amount", so a skill spent to zero ends in "=0", which
        /// FighterTests looks for.
        /// </summary>
        public Chainable UpdateSkillNode(Skill s, bool enemy) => R("SkillNode " + s.SkillId + "=" + s.Amount);
        public Chainable RemoveFog(Tile t) => R("Fog " + t.X + "," + t.Y);
        /// <summary>
        /// Returns a step without logging anything.
        /// </summary>
        public Chainable Empty() => new Step();
        /// <summary>
        /// These three only log a line; they return no step.
        /// </summary>
        public void MarkScenarioCompleted(TutorialItem item) => Calls.Add("Scenario " + item.ScenarioId);
        public void Log(string value) => Calls.Add("Log " + value);
        public void AllowComplete() => Calls.Add("AllowComplete");
    }

    /// <summary>
    /// Mission configs in the shape of examples/field.json, drawn as rows: '.' sea, '#' wall, and
    /// a letter per object (ids count from 1 in reading order): H hero, p pirate, g gunner,
    /// d dummy (1 hp, never moves), c chest, b box, o potion, t trap, T teleport to (0,1), n npc, B boss.
    /// </summary>
    public static class Cfg
    {
        /// <summary>
        /// Written with single quotes, which Field swaps for double quotes. BOSS_SKILLS is replaced
        /// by the boss skill array passed to Field.
        /// </summary>
        private const string Protos = @"[
{'prototypeId':100,'type':'hero','level':3,'stamina':30,'agility':28,'strength':15,'attackSpeed':1.0,'movementSpeed':1,
 'critMultiplier':1.5,'powerUpMultiplier':1.0,'assetKeyCharacter':'hero','attackType':'slash','extraBoosts':[]},
{'prototypeId':201,'type':'monster','level':1,'attackSpeed':1.0,'movementSpeed':1,'critMultiplier':1.5,'attackType':'slash',
 'health':60,'attack':12,'armor':2,'ignoreArmor':0,'crit':0.0,'antiCrit':0.0,'dodge':0.0,'antiDodge':0.0,'radius':1,'aggressivity':3},
{'prototypeId':202,'type':'monster','level':1,'attackSpeed':1.5,'movementSpeed':1,'critMultiplier':2.0,'attackType':'bullet',
 'health':40,'attack':9,'armor':0,'ignoreArmor':1,'crit':0.0,'antiCrit':0.0,'dodge':0.0,'antiDodge':0.0,'radius':2,'aggressivity':4},
{'prototypeId':203,'type':'monster','level':1,'attackSpeed':1.0,'movementSpeed':0,'critMultiplier':1.0,
 'health':1,'attack':0,'armor':0,'ignoreArmor':0,'crit':0.0,'antiCrit':0.0,'dodge':0.0,'antiDodge':0.0,'radius':1,'aggressivity':0},
{'prototypeId':301,'type':'chest','assetKey':'chest','keyPrototypeId':0},
{'prototypeId':302,'type':'box','assetKey':'box'},
{'prototypeId':303,'type':'potion','assetKey':'potion','action':{'type':'heal','value':20}},
{'prototypeId':304,'type':'trap','assetKey':'trap','damage':10,'radius':1,'aggressivity':1,'timeout':1},
{'prototypeId':305,'type':'npc','assetKey':'npc'},
{'prototypeId':306,'type':'teleport','assetKey':'teleport'},
{'prototypeId':400,'type':'boss','level':5,'attackSpeed':1.0,'movementSpeed':1,'critMultiplier':1.5,'attackType':'ball',
 'health':300,'attack':5,'armor':5,'ignoreArmor':0,'crit':0.0,'antiCrit':0.0,'dodge':0.0,'antiDodge':0.0,'radius':1,'aggressivity':4,
 'activation':{'type':'view'},'skills':BOSS_SKILLS}]";

        /// <summary>
        /// The fields each map letter adds to its item; Field supplies the id and the coordinates.
        /// </summary>
        private static readonly Dictionary<char, string> Items = new Dictionary<char, string>
        {
            {'H', "'prototypeId':100"},
            {'p', "'prototypeId':201,'rewards':[{'typeId':1,'amount':50}]"},
            {'g', "'prototypeId':202"},
            {'d', "'prototypeId':203"},
            {'c', "'prototypeId':301,'rewards':[{'typeId':5,'amount':2}]"},
            {'b', "'prototypeId':302,'contentPrototypeId':0,'rewards':[{'typeId':3,'amount':100}]"},
            {'o', "'prototypeId':303"},
            {'t', "'prototypeId':304"},
            {'T', "'prototypeId':306,'target':[0,1],'onetime':true"},
            {'n', "'prototypeId':305,'texts':[{'key':'npc.hello','left':true}],'bubble':'npc.bubble','activation':{'type':'view'}"},
            {'B', "'prototypeId':400"}
        };

        /// <summary>
        /// COUNT is replaced by each caller with the number of kills needed.
        /// </summary>
        public const string KillAll = "{'id':1,'type':'kill','isMain':true,'targetTypeIds':[201,202,203],'count':COUNT}";

        /// <summary>
        /// For the rows "H.d" the hero gets id 1 at (0,0) and the dummy id 2 at (2,0). '#' becomes
        /// terrain 2, any other character terrain 1, and only letters found in Items add an item.
        /// </summary>
        public static JSONNode Field(string[] rows, string missions, string skills = "[]", string bossSkills = "[]", string extra = "")
        {
            var field = new List<string>();
            var items = new List<string>();
            for (var y = 0; y < rows.Length; y++)
            {
                for (var x = 0; x < rows[y].Length; x++)
                {
                    var c = rows[y][x];
                    field.Add(c == '#' ? "2" : "1");
                    if (Items.ContainsKey(c))
                    {
                        items.Add("{'id':" + (items.Count + 1) + ",'x':" + x + ",'y':" + y + "," + Items[c] + "}");
                    }
                }
            }

            // The width comes from the first row, so every row is expected to be as long as it.
            // extra is pasted in before the closing brace and must begin with a comma, as in
            // ",'timeout':90".
            var json = "{'width':" + rows[0].Length + ",'height':" + rows.Length + ",'stageId':1,'randomSeed':4242,'speedUpRechargeCost':10" +
                       ",'tiles':[{'id':1,'terrainType':'sea','assetKeyBase':'sea'},{'id':2,'terrainType':'wall','assetKeyBase':'rock'}]" +
                       ",'field':[" + string.Join(",", field) + "],'prototypes':" + Protos.Replace("BOSS_SKILLS", bossSkills) +
                       ",'items':[" + string.Join(",", items) + "],'mission':{'entries':[" + missions + "]}" +
                       ",'bubbles':[{'monsters':[2,3],'duration':2,'texts':['bubble.one']}],'skills':" + skills +
                       ",'skillRecharge':{'kill':3,'step':1,'attack':2,'receiveDamage':2}" + extra + "}";
            // Every single quote becomes a double quote, so no text in a config can hold an
            // apostrophe.
            return JSON.Parse(json.Replace('\'', '"'));
        }

        /// <summary>
        /// Returns the prototype node inside config itself, so setting a field on it changes the
        /// config that is started later; First throws if the id is absent.
        /// </summary>
        public static JSONNode Proto(JSONNode config, int id) =>
            config["prototypes"].AsArray.Children.First(p => p["prototypeId"].AsInt == id);

        /// <summary>
        /// World turns in which the hero, standing in the top left corner, only bumps the edge.
        /// </summary>
        public static void Idle(Recorder r, int turns)
        {
            // Up and Left both hit the board's edge for a hero in the top left corner.
            for (var i = 0; i < turns; i++)
            {
                // The same rejected input twice in a row would be swallowed without a turn.
                r.Play(Context.Instance.WrongInput == PlayerInput.Up ? PlayerInput.Left : PlayerInput.Up);
            }
        }

        /// <summary>
        /// The skill always gets id 11, which is why purchase codes in JobTests read "+11x".
        /// </summary>
        public static string Skill(string type, int cap, params double[] args) =>
            "[{'skillId':11,'type':'" + type + "','cap':" + cap + ",'assetKey':'skill','params':[" + string.Join(",", args) + "]}]";

        /// <summary>
        /// Builds the engine on a recorder and starts it.
        /// </summary>
        public static Recorder Start(JSONNode config, out CoreEngine engine, bool raid = false)
        {
            engine = new CoreEngine(config, raid);
            var recorder = new Recorder();
            // The renderer is set before Start, so the calls made while starting are recorded too.
            engine.SetRenderer(recorder);
            engine.Start();
            return recorder;
        }

        public static Context Ctx => Context.Instance;

        /// <summary>
        /// The cast throws if the id belongs to an object of another type.
        /// </summary>
        public static T Obj<T>(int id) where T : MapObject => (T) Context.Instance.IdPool[id];
    }
}
