/*
 * Base of every animation step: a maneuver is activated with a start time, ticked with the current
 * time until Execute reports completion, and then activates its children at that same time.
 * Children that do not finish in their first tick are added to the storage. Chaining attaches new
 * maneuvers under _tail, the last step of the chain, so QThen builds sequences, QFork starts side
 * branches, and WhenSome waits for a number of branches.
 */
using System.Collections.Generic;
using coregame.renderer.maneuver.storage;
using ui.x.iface;

namespace coregame.renderer.maneuver {

    public abstract class Maneuver : Chainable, IExecutable {
        
        private class JoinManeuver : Maneuver {
            private int _needActivated;
            /// <summary>
            /// The join is attached after each branch and each activation it receives decrements
            /// the counter; WhenSome(2, a, b, c) continues once two of the three have finished.
            /// </summary>
            public JoinManeuver(int count, params Chainable[] others) {
                foreach (var other in others) other.Then(this);
                _needActivated = count;
            }

            protected override void Init() {
                _needActivated--;
            }

            protected override bool Execute() {
                return _needActivated <= 0;
            }
        }

        private double _activateTime;
        private double _currentTime;
        
        protected abstract bool Execute();

        protected List<Maneuver> Children = new List<Maneuver>();

        private Maneuver _tail;
        protected Maneuver() {
            _tail = this;
        }

        protected double ElapsedTime => _currentTime - _activateTime;
        
        public bool Activate(double time, IManeuverStorage storage) {
            _activateTime = time;
            Init();
            return Tick(time, storage);
        }

        public bool Tick(double time, IManeuverStorage storage) {
            _currentTime = time;
            var completed = Execute();
            if (completed) {
                foreach (var c in Children) {
                    if (!c.Activate(time, storage)) {
                        storage.Add(c);
                    }
                }
                // Clearing means children are activated only once even if Tick is called again
                // after completion.
                Children.Clear();
            }
            return completed;
        }

        protected virtual void Init() {}

        public override Chainable QFork(Chainable other) {
            _tail.Children.Add((Maneuver) other);
            return this;
        }
        public override Chainable QThen(Chainable other) {
            _tail.Children.Add((Maneuver) other);
            _tail = ((Maneuver) other)._tail;
            return this;
        }

        public override Chainable QWhenAll(Chainable[] others) {
            return WhenSome(others.Length, others);
        }

        public virtual Chainable WhenSome(int count, params Chainable[] others) {
            foreach (var other in others) _tail.Children.Add((Maneuver) other);
            _tail = new JoinManeuver(count, others);
            return this;
        }


    }
}
