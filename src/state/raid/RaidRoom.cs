namespace state.raid
{
    /// <summary>
    /// Holds no state yet.
    /// </summary>
    public class RaidRoom
    {
        public RaidRoom()
        {
        }
    }
}
