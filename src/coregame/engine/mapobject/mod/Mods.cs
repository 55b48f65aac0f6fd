/*
 * Holds optional per-object modifiers, currently a speech bubble that expires after a set number
 * of DecCooldowns calls.
 */
namespace coregame.engine.mapobject.mod
{
    public class Mods
    {
        public MBubble Bubble;

        public Mods()
        {
        }

        /// <summary>
        /// A bubble with cooldown 3 survives two calls and is cleared on the third, since removal
        /// happens only when the count hits exactly zero.
        /// </summary>
        public void DecCooldowns()
        {
            if (Bubble != null)
            {
                Bubble.CoolDown--;
                if (Bubble.CoolDown == 0)
                {
                    Bubble = null;
                }
            }
        }
    }
}
