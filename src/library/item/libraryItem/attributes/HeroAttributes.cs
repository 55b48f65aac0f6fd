using utils.SimpleJSON;

namespace library.item.libraryItem.attributes
{
    /// <summary>
    /// A hero's strength, stamina and agility, each a base value plus a step per level.
    /// </summary>
    public class HeroAttributes
    {
        public readonly float Str;
        public readonly float StrStep;
        public readonly float Sta;
        public readonly float StaStep;
        public readonly float Agl;
        public readonly float AglStep;
        public HeroAttributes(JSONNode config) {
            Str = (float) config["str"].AsDouble;
            StrStep = (float) config["strStep"].AsDouble;
            Sta = (float) config["sta"].AsDouble;
            StaStep = (float) config["staStep"].AsDouble;
            Agl = (float) config["agl"].AsDouble;
            AglStep = (float) config["aglStep"].AsDouble;
        }
    }
}
