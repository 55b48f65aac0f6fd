using System.Collections.Generic;
using System.Linq;
using library.root;
using system.localization;
using ui.managers;
using ui.rpc;
using UnityEngine.Purchasing;
using utils.SimpleJSON;

namespace system
{
    /// <summary>
    /// Ruby packs for real money. The store takes the payment; the server checks the receipt and
    /// gives the rubies, which arrive with its reply.
    /// </summary>
    public class Billing
    {
        public static readonly Billing Instance = new Billing();

        private List<BillingItem> _billing = new List<BillingItem>();

        public void Init(List<BillingItem> billing)
        {
            _billing = billing;
            foreach (var item in billing)
            {
                Store.AddProduct(item.StoreId, item.Price, item.Currency);
            }
        }

        /// <summary>
        /// The packs the store sells now, in the order of the game data.
        /// </summary>
        public List<StoreBillingItem> GetAvailableBillings()
        {
            return _billing.Where(b => Store.Find(b.StoreId) != null)
                .Select(b => new StoreBillingItem(Store.Find(b.StoreId), b))
                .ToList();
        }

        public void Purchase(string storeId)
        {
            Store.Purchase(storeId, product =>
            {
                var billing = _billing.First(b => b.StoreId == storeId);
                Rpc.SpinnerQuery("billingPurchase", new JSONObject {{"storeId", storeId}, {"receipt", product.receipt}},
                    data => MWindow.SomethingPurchased(state.PermanentId.IdGem, billing.Multiplied ? billing.MultipliedAmount : billing.RewardAmount));
            }, (product, reason) => MWindow.Notify(L.Notify.Billing.Title, L.Notify.Billing.Unsuccessful));
        }
    }
}
