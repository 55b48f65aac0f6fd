/*
 * Wraps one integer amount, fixed at construction, as a UiEffect.
 */
namespace coregame.engine.effect
{
    public class HealTextEffect : UiEffect
    {
        public readonly int Value;

        public HealTextEffect(int value)
        {
            // Stored without checks, so zero or negative values pass through.
            this.Value = value;
        }
    }
}
