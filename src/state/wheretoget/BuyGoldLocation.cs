/*
 * A where-to-get row for gold whose button closes all open windows and then opens the shop.
 */
using system.localization;
using ui.managers;

namespace state.wheretoget
{
    /// <summary>
    /// Gold can be bought in the shop.
    /// </summary>
    public class BuyGoldLocation : ItemLocation
    {
        public BuyGoldLocation(int amount)
        {
        }

        public override ui.x.iface.IObj Content()
        {
            return Row("res.gold.tiny", L.Wnd.Howtoget.Buygold, L.Btn.Getres.Gold, () =>
            {
                // The windows are popped first so the shop is not opened on top of them.
                MWindow.PopAll();
                MWindow.Shop();
            });
        }
    }
}
