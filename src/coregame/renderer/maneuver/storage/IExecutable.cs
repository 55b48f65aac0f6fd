namespace coregame.renderer.maneuver.storage
{
    /// <summary>
    /// A step the storage runs: Activate starts it, Tick advances it; both say whether it is done.
    /// </summary>
    public interface IExecutable
    {
        bool Activate(double time, IManeuverStorage storage);
        bool Tick(double time, IManeuverStorage storage);
    }
}
