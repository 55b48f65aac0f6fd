using state;

namespace ui.managers.spam
{
    /// <summary>
    /// Shows what waits for the player when they come back to the map: the reward of the last arena
    /// tournament. The first call, at the start, counts as the login.
    /// </summary>
    public static class SpamManager
    {
        private static bool _loggedIn;

        public static void MetaTrigger()
        {
            if (GameState.ArenaState.RewardMarker.Get())
            {
                MWindow.ArenaReward(!_loggedIn);
            }

            _loggedIn = true;
        }
    }
}
