/*
 * Holds a bubble's text key and its remaining cooldown, which Mods.DecCooldowns counts down.
 */
namespace coregame.engine.mapobject.mod
{
    public class MBubble
    {
        public string TextKey;
        public int CoolDown;

        public MBubble(string textKey, int coolDown)
        {
            TextKey = textKey;
            CoolDown = coolDown;
        }
    }
}
