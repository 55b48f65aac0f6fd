/*
 * A fixed set of attack kinds, each holding the animation key shown for that attack. The
 * constructor is private, so only the static instances exist. FromString maps a name to one of
 * three of them regardless of case, and throws for any other name.
 */
namespace coregame.engine.mapobject
{
    public class AttackType
    {
        public readonly string Animation;

        private AttackType(string animation)
        {
            Animation = animation;
        }

        public static AttackType Default = new AttackType("");
        public static AttackType Slash = new AttackType("ani.slash");
        public static AttackType Bullet = new AttackType("ani.bulletfly");
        public static AttackType Ball = new AttackType("ani.bullet");
        public static AttackType Sniper = new AttackType("ani.snipershot");
        public static AttackType Poison = new AttackType("ani.poisonsmoke");
        public static AttackType Tripleshot = new AttackType("ani.volleyshot");
        public static AttackType Lightning = new AttackType("ani.lightning");

        public static AttackType FromString(string type)
        {
            // Lowercasing makes "Slash" and "SLASH" both give Slash.
            type = type.ToLower();
            if (type == "slash")
                return Slash;
            if (type == "bullet")
                return Bullet;
            if (type == "ball")
                return Ball;

            throw new System.InvalidOperationException("Unknown attack type : " + type);
        }
    }
}
