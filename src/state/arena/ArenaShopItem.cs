/*
 * Builds one arena shop entry from JSON: it reads the id and amount, then finds the shop lot with
 * the same id in the PvP arena settings.
 */
using library.settings.pvpArena.shop.shopLots;
using state;
using utils.SimpleJSON;

namespace state.arena {
    public class ArenaShopItem {
        public readonly int Id;
        public readonly int Amount;
        public readonly ArenaShopLot LibItem;
        
        public ArenaShopItem(JSONNode config) {
            Id = config["id"].AsInt;
            Amount = config["amount"].AsInt;
            LibItem = GameState.LibSettings.PvpArena.Shop.Lots.Find((l) => l.Id == Id);
        }
    }
}
