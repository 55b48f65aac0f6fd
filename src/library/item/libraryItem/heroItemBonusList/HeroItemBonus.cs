using utils.SimpleJSON;

namespace library.item.libraryItem.heroItemBonusList
{
    /// <summary>
    /// Value the item adds to bonus Id of the hero wearing it.
    /// </summary>
    public class HeroItemBonus
    {
        public readonly int Id;
        public readonly double Value;
        public HeroItemBonus(JSONNode config) {
            Id = config["id"].AsInt;
            Value = config["value"].AsDouble;
        }
    }
}
