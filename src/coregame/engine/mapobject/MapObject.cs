/*
 * Base class for anything placed on the map. It holds a prototype type id, a Mods container, the
 * Steppable flag (true after every constructor) and a team number CurTeam. The _mOn, _mLock and
 * _mTeam fields are written by MapManager to record what MapDb holds for the object.
 * MoveToLocation moves the object between tiles through Tile's add and remove methods. FromJson
 * builds a subclass by the prototype's "type" string.
 */
using System;
using coregame.engine.ctx;
using coregame.engine.mapobject.impl;
using coregame.engine.mapobject.mod;
using coregame.engine.mapobject.pool;
using coregame.engine.tile;
using coregame.model;
using JetBrains.Annotations;
using utils.SimpleJSON;

namespace coregame.engine.mapobject
{
    public abstract class MapObject : Identifiable
    {
        public Mods Mods = new Mods();
        /// <summary>
        /// Read from the prototype's prototypeId; the parameterless constructor leaves it at 0.
        /// </summary>
        public readonly int TypeId;

        /// <summary>
        /// Read by MapManager.UpdateFlags: when false, the object adds one lock to its tile.
        /// </summary>
        public bool Steppable;
        /// <summary>
        /// 0 means no team, 1 selects MapDb's first team list, and any other nonzero value selects
        /// the second.
        /// </summary>
        public int CurTeam;
            
        public bool _mOn;
        public bool _mLock;
        public int _mTeam;

        protected MapObject([CanBeNull] JSONNode config, JSONNode proto) : base(config)
        {
            TypeId = proto["prototypeId"].AsInt;
            Steppable = true;
        }

        protected MapObject(int typeId)
        {
            TypeId = typeId;
            Steppable = true;
        }

        protected MapObject()
        {
            Steppable = true;
        }

        public Tile Location { get; private set; }

        /// <summary>
        /// The removal is skipped on first placement, when Location is still null.
        /// </summary>
        public virtual void MoveToLocation(Tile destination)
        {
            Location?.RemoveObject(this);
            Location = destination;
            destination.AddObject(this);
        }

        public virtual Chainable Show(Context ctx)
        {
            return ctx.Renderer.ShowMapObject(this);
        }

        public virtual Chainable Hide(Context ctx)
        {
            return ctx.Renderer.HideMapObject(this);
        }

        /// <summary>
        /// The proto is looked up by the config's prototypeId; an unknown id makes the ProtoPool
        /// dictionary throw KeyNotFoundException.
        /// </summary>
        public static MapObject FromJson(JSONNode config, ProtoPool protoPool)
        {
            var proto = protoPool[config["prototypeId"].AsInt];
            return FromJson(proto, config, protoPool);
        }

        /// <summary>
        /// Only the snakeHead type receives the pool; an unrecognised type string throws.
        /// </summary>
        public static MapObject FromJson(JSONNode proto, [CanBeNull] JSONNode config = null, ProtoPool pool = null)
        {
            string typeStr = proto["type"].Value;
            switch (typeStr)
            {
                case "hero":
                    return new Hero(config, proto);
                case "monster":
                    return new Monster(config, proto);
                case "boss":
                    return new Boss(config, proto);
                case "trap":
                    return new Trap(config, proto);
                case "potion":
                    return new Potion(config, proto);
                case "missionItem":
                    return new MissionItem(config, proto);
                case "box":
                    return new Box(config, proto);
                case "npc":
                    return new Npc(config, proto);
                case "collectable":
                    return new Collectable(config, proto);
                case "chest":
                    return new Chest(config, proto);
                case "teleport":
                    return new Teleport(config, proto);
                case "snakeHead":
                    return new SnakeHead(config, proto, pool);
                default:
                    throw new InvalidOperationException("Unknown type: " + typeStr);
            }
        }

        public abstract Chainable Turn(Context ctx);
        public abstract MapObjectType GetMapObjectType();
    }
}
