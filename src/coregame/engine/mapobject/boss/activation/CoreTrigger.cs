/*
 * Decides when a boss or map object becomes active. FromJson picks a trigger from the config's
 * type. No config gives a trigger that never fires, "view" checks whether the owner is on screen,
 * and "tile" checks whether the hero stands on one of the listed tiles. Callers then poll IsFired
 * with the current context.
 */
using JetBrains.Annotations;
using coregame.engine.ctx;
using coregame.engine.mapobject.impl;
using utils.lang;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.boss.activation
{
    public abstract class CoreTrigger
    {
        [CanBeNull] protected readonly MapObject Owner;

        public abstract bool IsFired(Context ctx);

        protected CoreTrigger([CanBeNull] MapObject owner)
        {
            Owner = owner;
        }

        [CanBeNull]
        public static CoreTrigger FromJson(JSONNode config, [CanBeNull] MapObject owner = null)
        {
            if (config == null)
                return new CoreTriggerNull();

            var type = config["type"].Value;

            // Only the view trigger is given the owner; the tile trigger does not use it.
            if (type == "view")
                return new CoreTriggerView(owner);

            if (type == "tile")
                return new CoreTriggerTile(config);

            throw new System.InvalidOperationException("Unknown activation type " + type);
        }
    }

    public class CoreTriggerNull : CoreTrigger
    {
        public CoreTriggerNull() : base(null)
        {
        }

        public override bool IsFired(Context ctx)
        {
            return false;
        }
    }

    public class CoreTriggerTile : CoreTrigger
    {
        private readonly System.Collections.Generic.List<Pair<int, int>> _tiles = new System.Collections.Generic.List<Pair<int, int>>();

        public CoreTriggerTile(JSONNode config) : base(null)
        {
            // Each entry of tiles is an [x, y] array. For example, [[3, 4], [5, 4]] fires when the
            // hero is at (3, 4) or (5, 4).
            foreach (var p in config["tiles"].AsArray)
            {
                _tiles.Add(new Pair<int, int>(p.AsArray[0].AsInt, p.AsArray[1].AsInt));
            }
        }

        public override bool IsFired(Context ctx)
        {
            int heroX = ctx.Hero.Location.X;
            int heroY = ctx.Hero.Location.Y;
            foreach (var pair in _tiles)
            {
                if (pair.First == heroX && pair.Second == heroY)
                    return true;
            }
            return false;
        }
    }

    public class CoreTriggerView : CoreTrigger
    {
        public CoreTriggerView(MapObject owner) : base(owner)
        {
        }

        /// <summary>
        /// A SnakeHead uses its own screen check. Any other owner's location is tested against
        /// ctx.Me through the path finder, so Owner must be set for this trigger.
        /// </summary>
        public override bool IsFired(Context ctx)
        {
            if (Owner is SnakeHead)
                return (Owner as SnakeHead).IsInsideScreenArea(ctx);

            return ctx.PathFinder.IsInsideScreenArea(ctx.Me, Owner.Location);
        }
    }
}
