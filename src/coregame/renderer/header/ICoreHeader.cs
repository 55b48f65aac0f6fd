namespace coregame.renderer.header
{
    /// <summary>
    /// The battle's header: UpdateParam changes one shown value (its ids are the header's own),
    /// Shutdown lets go of its values when the battle ends.
    /// </summary>
    public interface ICoreHeader
    {
        Chainable UpdateParam(int id, int value);
        void Shutdown();
    }
}
