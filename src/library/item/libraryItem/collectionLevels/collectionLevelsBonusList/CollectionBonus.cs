using utils.SimpleJSON;

namespace library.item.libraryItem.collectionLevels.collectionLevelsBonusList
{
    /// <summary>
    /// Value added to the bonus item BonusId.
    /// </summary>
    public class CollectionBonus
    {
        public readonly int BonusId;
        public readonly double Value;
        public CollectionBonus(JSONNode config) {
            BonusId = config["bonusId"].AsInt;
            Value = config["value"].AsDouble;
        }
    }
}
