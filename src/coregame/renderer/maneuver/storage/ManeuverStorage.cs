using System.Collections.Generic;

namespace coregame.renderer.maneuver.storage
{
    /// <summary>
    /// Runs the battle's steps against the battle clock. A step started during a tick is ticked
    /// from the next one; a special step (the root of a chain) starts at the next tick.
    /// </summary>
    public class ManeuverStorage : IManeuverStorage
    {
        private readonly List<Maneuver> _running = new List<Maneuver>();
        private readonly List<Maneuver> _started = new List<Maneuver>();
        private readonly List<Maneuver> _special = new List<Maneuver>();

        public void Add(Maneuver maneuver)
        {
            _started.Add(maneuver);
        }

        public void AddSpecial(Maneuver maneuver)
        {
            _special.Add(maneuver);
        }

        public void Tick(double time)
        {
            var special = _special.ToArray();
            _special.Clear();
            foreach (var maneuver in special)
            {
                if (!maneuver.Activate(time, this))
                {
                    _started.Add(maneuver);
                }
            }

            _running.AddRange(_started);
            _started.Clear();
            _running.RemoveAll(m => m.Tick(time, this));
        }
    }
}
