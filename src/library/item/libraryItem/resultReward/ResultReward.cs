namespace library.item.libraryItem.resultReward
{
    /// <summary>
    /// What a purchase gave. The purchase window keeps the item id and amount itself, so no field
    /// is read here.
    /// </summary>
    public class ResultReward
    {
    }
}
