using utils.SimpleJSON;

namespace ui.layout.core
{
    /// <summary>
    /// Holds the place of the raid battle screen (RaidSandbox.cs) until the battle screen is in the
    /// build; a raid attack cannot start before that.
    /// </summary>
    public class RaidSandbox
    {
        public RaidSandbox(int attemptId, int roomId, JSONNode config)
        {
            throw new System.NotImplementedException("RaidSandbox: not in the build yet");
        }
    }
}
