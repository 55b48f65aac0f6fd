/*
 * Mirrors the server's global shop with one SShopItem per library lot. Each lot's visibility and
 * stock, and the shop's expiry and refresh cost, are updated from "userShop" state updates. Every
 * update first hides all lots and then shows only the listed ones, so a lot missing from a
 * response disappears. Buying and refreshing check the balance locally, then either send an RPC
 * without a response handler or open a shortage window.
 */
using System.Collections.Generic;
using system.ws;
using ui.managers;
using ui.rpc;
using ui.x.prop;
using utils.SimpleJSON;
using Debug = UnityEngine.Debug;

namespace state.shop
{
    public class ShopState : state.@base.BaseState
    {
        public readonly Dictionary<int, SShopItem> Items = new Dictionary<int, SShopItem>();
        public readonly AVar<int> UpdateCost = new AVar<int>(0);

        public ShopState(GsDispatcher dispatcher) : base(3, "globalShopGet")
        {
            dispatcher.OnUpdateState("userShop", Update);
        }

        protected override void InitFromLib(library.root.LibRoot root)
        {
            foreach (var item in root.ShopItem)
            {
                Items[item.Id] = new SShopItem(item);
            }
        }

        protected override void UpdateInternal(JSONNode config)
        {
            foreach (var shopItem in Items.Values)
            {
                shopItem.UpdateShow(false);
            }

            foreach (var entry in config["shopItems"].AsArray)
            {
                // Indexes the dictionary directly, so an id absent from the library throws
                // KeyNotFoundException instead of being logged and skipped.
                var shopItem = Items[entry["id"].AsInt];
                shopItem.UpdateShow(true);
                shopItem.UpdateAmount(entry["amount"].AsInt);
            }

            // ExpireTs comes from BaseState and receives the shop's update timestamp.
            ExpireTs.Set(config["shopUpdateTimestamp"].AsInt);
            UpdateCost.Set(config["refreshCost"].AsInt);
        }

        public void Refresh()
        {
            // Compares the balance of type id 2 with the refresh cost. A shortfall opens the
            // no-rubies window instead of querying.
            if (GameState.OfTypeId(2).NumValue.Get() < UpdateCost.Get())
            {
                MWindow.NoRubies();
                return;
            }

            Rpc.SpinnerQuery("globalShopRefresh", null);
        }
    }

    public class SShopItem
    {
        public readonly library.userShopItem.UserShopItem LibItem;
        public readonly AVar<int> Amount = new AVar<int>(0);
        public readonly AVar<bool> Show = new AVar<bool>(false);

        public SShopItem(library.userShopItem.UserShopItem libItem)
        {
            LibItem = libItem;
        }

        public void UpdateAmount(int amount)
        {
            Amount.Set(amount);
        }

        public void UpdateShow(bool value)
        {
            Show.Set(value);
        }

        public void Buy()
        {
            // Only the first cost entry is checked.
            var hc = GameState.OfTypeId(LibItem.Cost[0].TypeId);
            if (hc.NumValue.Get() >= LibItem.Cost[0].Amount)
            {
                Rpc.SpinnerQuery("globalShopBuy", new JSONObject {{"lotId", LibItem.Id}});
                return;
            }

            // A shortfall in type 2 opens the no-rubies window. Any other shortfall opens
            // where-to-get with a RejectEntry checked against the item's current value.
            if (LibItem.Cost[0].TypeId == 2)
            {
                MWindow.NoRubies();
                return;
            }
            MWindow.WhereToGet(new state.reject.RejectEntry(hc, LibItem.Cost[0].Amount));
        }
    }
}
