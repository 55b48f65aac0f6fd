namespace coregame.engine.support
{
    /// <summary>
    /// One hit as shown: the health taken, and whether it was a critical hit or dodged.
    /// </summary>
    public class Damage
    {
        public readonly int Value;
        public readonly bool IsCrit;
        public readonly bool IsDodge;

        public Damage(int value) : this(value, false, false)
        {
        }

        public Damage(int value, bool isCrit, bool isDodge)
        {
            Value = value;
            IsCrit = isCrit;
            IsDodge = isDodge;
        }
    }
}
