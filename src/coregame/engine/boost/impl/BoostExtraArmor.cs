using coregame.engine.ctx;

namespace coregame.engine.boost.impl
{
    /// <summary>
    /// Value more armor, which Character adds to the base armor while the boost lasts.
    /// </summary>
    public class BoostExtraArmor : Boost
    {
        public readonly int Value;

        public override BoostType GetBoostType()
        {
            return BoostType.ExtraArmor;
        }

        public override bool UseBoost(Context ctx)
        {
            return true;
        }
    }
}
