using coregame.engine.input;

namespace coregame.engine
{
    /// <summary>
    /// What the renderer's input wait hands the next player input to.
    /// </summary>
    public interface ICoreEngine
    {
        void FeedPlayerInput(PlayerInput input);
    }
}
