using coregame.engine.ctx;

namespace coregame.engine.boost.impl
{
    /// <summary>
    /// Value more armor for a number of turns.
    /// </summary>
    public class BoostExtraArmor : Boost
    {
        public readonly int Value;
        private int _duration;

        public BoostExtraArmor(int value, int duration)
        {
            Value = value;
            _duration = duration;
        }

        public override BoostType GetBoostType()
        {
            return BoostType.ExtraArmor;
        }

        public override bool UseBoost(Context ctx)
        {
            return --_duration <= 0;
        }
    }
}
