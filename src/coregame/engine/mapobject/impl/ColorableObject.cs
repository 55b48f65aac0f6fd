/*
 * Base for timed hazards whose Color counts down from Green through Orange to Red.
 */
using coregame.engine.ctx;

namespace coregame.engine.mapobject.impl
{
    public abstract class ColorableObject : MapObject
    {
        public int Color;

        public const int None = -1, Red = 0, Orange = 1, Green = 2;
}
}
