namespace coregame.renderer.maneuver
{
    /// <summary>
    /// A step that finishes when told from outside.
    /// </summary>
    public interface ICompletable
    {
    }
}
