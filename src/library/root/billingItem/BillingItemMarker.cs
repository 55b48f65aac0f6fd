namespace library.root.billingItem
{
    /// <summary>
    /// The label on a ruby pack. None, the zero member, is what an absent or unknown marker gives.
    /// </summary>
    public enum BillingItemMarker
    {
        None,
        Hot,
        Hit
    }
}
