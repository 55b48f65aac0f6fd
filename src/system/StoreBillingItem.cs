using library.root;
using UnityEngine.Purchasing;

namespace system
{
    /// <summary>
    /// A ruby pack as the store sells it (StoreProduct, with its price) and as the game data
    /// describes it (ServerBilling).
    /// </summary>
    public class StoreBillingItem
    {
        public readonly string StoreId;
        public readonly Product StoreProduct;
        public readonly BillingItem ServerBilling;

        public StoreBillingItem(Product product, BillingItem billing)
        {
            StoreId = product.id;
            StoreProduct = product;
            ServerBilling = billing;
        }
    }
}
