/*
 * A lightning spot counts its Color down each turn. On the Red turn it plays the strike, removes
 * itself, damages the hero if the hero is on the tile, and hides. It strikes once and is then
 * gone.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.tile;

namespace coregame.engine.mapobject.impl
{
    public class LightningSpot : ColorableObject
    {
        private readonly int _damage;

        public LightningSpot(int color, Tile location, int damage)
        {
            Color = color;
            _damage = damage;
            MoveToLocation(location);
        }

        public override Chainable Turn(Context ctx)
        {
            var result = ctx.Renderer.UpdateMapObject(this);

            // Starting at Green it reaches Orange, then Red, and strikes on the third turn.
            if (Color != Red)
            {
                Color--;
            }
            else
            {
                result.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.lightning", 0.3, -1, 115), Location));
                Location.RemoveObject(this);

                if (ctx.Hero.Location == Location)
                {
                    result.Then(ctx.Hero.IncreaseHp(-_damage, ctx));
                }

                result.Then(Hide(ctx));
            }

            return result;
        }

        public override MapObjectType GetMapObjectType()
        {
            return MapObjectType.LightningSpot;
        }
    }
}
