using coregame.engine.ctx;
using coregame.engine.mapobject.impl;

namespace coregame.engine.boost
{
    /// <summary>
    /// A lasting effect on a character. UseBoost runs once per world turn, queues what that turn
    /// shows on ctx, and returns true when the boost is over.
    /// </summary>
    public abstract class Boost
    {
        public abstract BoostType GetBoostType();

        public abstract bool UseBoost(Context ctx);

        /// <summary>
        /// Called when the boost is put on owner.
        /// </summary>
        public virtual void Attach(Character owner)
        {
        }
    }
}
