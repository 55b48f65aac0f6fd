using utils.SimpleJSON;

namespace library.reward
{
    /// <summary>
    /// An arena battle award. The client reads no field of it.
    /// </summary>
    public class Reward
    {
        public Reward(JSONNode config) {
        }
    }
}
