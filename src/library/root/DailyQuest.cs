using utils.SimpleJSON;

namespace library.root
{
    /// <summary>
    /// A daily quest. The client reads no field of it; quest progress comes with the server's
    /// "dailyQuests" state.
    /// </summary>
    public class DailyQuest
    {
        public DailyQuest(JSONNode config) {
        }
    }
}
