/*
 * A net on a tile counts its color down one step per turn, from Green through Orange to Red. On
 * Red, it either catches the hero standing on its tile, becoming active (None), or removes and
 * hides itself. Once active, it counts down its lifetime each turn and unties itself when that
 * reaches zero.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.tile;

namespace coregame.engine.mapobject.impl {
    public class Net : MapObject {
        public const int None = -1;
        public const int Red = 0;
        public const int Orange = 1;
        public const int Green = 2;
        public int Color;
        private int _lifetime;

        public Net(int color, Tile location, int lifetime) {
            Color = color;
            _lifetime = lifetime;
            MoveToLocation(location);
        }

        public bool Active() {
            return Color == None;
        }

        public Chainable Untie(Context ctx) {
            Location.RemoveObject(this);
            return Hide(ctx).Then(ctx.Renderer.ShowEffect(new AniEffect("ani.rope.remove", 0), Location));
        }

        public override Chainable Turn(Context ctx) {
            Chainable c = ctx.Renderer.UpdateMapObject(this);
            if (Color == None) {
                _lifetime--;
                // The untie runs only when the decremented lifetime equals exactly zero.
                if (_lifetime == 0) {
                    c.Then(Untie(ctx));
                }
            } else if (Color == Red) {
                if (ctx.Hero.Location == Location) {
                    Color = None;
                } else {
                    Location.RemoveObject(this);
                    c.Then(Hide(ctx));
                }
            } else {
                // Green (2) becomes Orange (1) and then Red (0), so a Green net reaches Red after
                // two turns.
                Color--;
            }

            return c;
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.Net;
        }
    }
}
