namespace coregame.renderer.maneuver.storage
{
    /// <summary>
    /// Keeps the steps that have started and not finished, to tick them in later frames.
    /// </summary>
    public interface IManeuverStorage
    {
        void Add(Maneuver maneuver);
    }
}
