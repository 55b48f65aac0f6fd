namespace coregame.renderer.maneuver.storage
{
    /// <summary>
    /// A step the storage runs.
    /// </summary>
    public interface IExecutable
    {
    }
}
