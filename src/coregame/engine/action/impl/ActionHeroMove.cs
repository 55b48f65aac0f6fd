using coregame.engine.ctx;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;

namespace coregame.engine.action.impl
{
    /// <summary>
    /// The hero's step onto a tile; a tutorial waiting for that tile starts after it.
    /// </summary>
    public class ActionHeroMove
    {
        private readonly Hero _hero;
        private readonly Tile _target;

        public ActionHeroMove(Hero hero, Tile target)
        {
            _hero = hero;
            _target = target;
        }

        public Chainable Apply(Context ctx)
        {
            _hero.MoveToLocation(_target);
            return ctx.Renderer.HeroMove(_hero, _target).Then(ctx.KinoManager.OnTileStep(_target, ctx));
        }
    }
}
