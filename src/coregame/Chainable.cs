using System.Collections.Generic;

namespace coregame
{
    /// <summary>
    /// A step of the chain the engine queues for its renderer. Then appends after the chain's last
    /// step, Fork starts a side branch there without moving it, WhenAll starts several branches
    /// and continues once all have finished. Each returns the receiver, so a.Then(b).Then(c) plays
    /// a, b, c.
    /// </summary>
    public abstract class Chainable
    {
        public Chainable Then(Chainable next)
        {
            return QThen(next);
        }

        public Chainable Fork(Chainable other)
        {
            return QFork(other);
        }

        public Chainable WhenAll(params Chainable[] others)
        {
            return QWhenAll(others);
        }

        public Chainable ForkAll(IEnumerable<Chainable> others)
        {
            foreach (var other in others)
            {
                QFork(other);
            }

            return this;
        }

        public abstract Chainable QThen(Chainable next);
        public abstract Chainable QFork(Chainable other);
        public abstract Chainable QWhenAll(Chainable[] others);
    }
}
