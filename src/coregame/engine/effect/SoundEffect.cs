/*
 * A fixed set of shared sound effects, each naming its sound by a key. The private constructor
 * means no further keys can be created at runtime. Q.Sound hands them to the renderer with no
 * location.
 */
namespace coregame.engine.effect
{
    public class SoundEffect : UiEffect
    {
        public readonly string SoundKey;

        private SoundEffect(string soundKey)
        {
            SoundKey = soundKey;
        }

        public static SoundEffect Armor = new SoundEffect("armor");
        public static SoundEffect Crit = new SoundEffect("crit");        
        public static SoundEffect Dodge = new SoundEffect("dodge");
        public static SoundEffect Grab = new SoundEffect("grab");
        public static SoundEffect Gun = new SoundEffect("gun");
        public static SoundEffect Heal = new SoundEffect("heal");
        public static SoundEffect Mine = new SoundEffect("mine");
        public static SoundEffect Napalm = new SoundEffect("napalm");
        public static SoundEffect Push = new SoundEffect("push");
        public static SoundEffect Stun = new SoundEffect("stun");
        public static SoundEffect Sword = new SoundEffect("sword");
	}
}
