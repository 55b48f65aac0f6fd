using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using coregame.pvp;
using coregame.renderer.maneuver;
using state.items;
using ui.x;
using ui.x.iface;

namespace coregame.renderer.state
{
    /// <summary>
    /// The view of one map object on the field: its art on its tile. GetRoot is the node the
    /// renderer moves when the object moves. Characters and fighters have their own kinds.
    /// </summary>
    public class MapObjectState
    {
        public const int ObjectZ = 1300;

        protected readonly MapObject Obj;
        private IObj _root;

        protected MapObjectState(MapObject obj)
        {
            Obj = obj;
        }

        public static MapObjectState Of(MapObject obj, SStage stage)
        {
            if (obj is Fighter)
            {
                return new FighterState((Fighter) obj);
            }

            if (obj is Character)
            {
                return new CharacterState((Character) obj);
            }

            return new MapObjectState(obj);
        }

        public IObj GetRoot()
        {
            return _root;
        }

        public Chainable Show(IObj parent, Tile location)
        {
            _root = X.DivFixed(Conf.TileSize, Conf.TileSize, null, location.X * Conf.TileSize, location.Y * Conf.TileSize, zIndex: ObjectZ)[View()];
            _root.Opacity = 0;
            return M.Create(parent, _root).Then(M.Fade(_root, 1, Conf.Duration.SpawnField));
        }

        public Chainable Hide()
        {
            return M.Fade(_root, 0, Conf.Duration.SpawnField).Then(M.Destroy(_root));
        }

        public virtual Chainable Update()
        {
            return M.Empty();
        }

        /// <summary>
        /// A static object shows its own art; the others the art of their kind.
        /// </summary>
        protected virtual IObj View()
        {
            var item = Obj as StaticItem;
            return X.Img(item != null ? item.AssetKey : "coregame.object." + Obj.GetMapObjectType().ToString().ToLower());
        }
    }
}
