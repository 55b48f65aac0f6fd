/*
 * Moves a character one tile: the location changes at once, and the returned renderer step only
 * animates it.
 */
using coregame.engine.ctx;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;

namespace coregame.engine.action.impl
{
    /// <summary>
    /// One step of a character to a neighbouring tile.
    /// </summary>
    public class MoveAction
    {
        private readonly Character _character;
        private readonly Tile _target;

        public MoveAction(Character character, Tile target)
        {
            _character = character;
            _target = target;
        }

        public Chainable Apply(Context ctx)
        {
            // Set before the step plays, so the rest of this turn's logic already sees the new
            // tile.
            _character.MoveToLocation(_target);
            return ctx.Renderer.EnemyMove(_character, _target);
        }
    }
}
