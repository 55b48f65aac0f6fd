using utils.SimpleJSON;

namespace library.heroLevelData
{
    /// <summary>
    /// Hero level data. The client reads no field of it.
    /// </summary>
    public class HeroLevelData
    {
        public HeroLevelData(JSONNode config) {
        }
    }
}
