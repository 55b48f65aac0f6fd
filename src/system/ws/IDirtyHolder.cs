namespace system.ws
{
    /// <summary>
    /// State that may have missed pushes while the link was down; SetDirty makes it reload.
    /// </summary>
    public interface IDirtyHolder
    {
        void SetDirty();
    }
}
