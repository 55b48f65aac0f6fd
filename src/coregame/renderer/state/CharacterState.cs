using coregame.engine.mapobject.impl;
using coregame.renderer.maneuver;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace coregame.renderer.state
{
    /// <summary>
    /// A character on the field: its frame and figure and a health bar, full at the health it had
    /// when it was shown.
    /// </summary>
    public class CharacterState : MapObjectState
    {
        private readonly Character _character;
        private readonly int _fullHealth;
        public readonly AVar<double> Health = new AVar<double>(1);

        public CharacterState(Character character) : base(character)
        {
            _character = character;
            _fullHealth = System.Math.Max(1, character.Health);
        }

        public override Chainable Update()
        {
            return M.Lambda(() => Health.Set(System.Math.Max(0, _character.Health) / (double) _fullHealth));
        }

        protected override IObj View()
        {
            return X.Img(_character.AssetKeyFrame)[
                X.Img(_character.AssetKeyCharacter),
                X.DivFixed(null, null, Anchor.MiddleBottom, 0, 8)[X.ProgressBar(112, Health, BarStyle)]
            ];
        }

        /// <summary>
        /// The bar's style: green.
        /// </summary>
        protected virtual int BarStyle => 0;

        public Chainable AnimateSwords()
        {
            return M.Create(GetRoot(), X.AniFixed("ani.swords", new AniConfig(Conf.DefaultFps, AniMode.SingleLoop)));
        }

        public Chainable HealHeartAni()
        {
            return M.Create(GetRoot(), X.AniFixed("ani.heal", new AniConfig(Conf.HealFps, AniMode.SingleLoop)));
        }
    }
}
