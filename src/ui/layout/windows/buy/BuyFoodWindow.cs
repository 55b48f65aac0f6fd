/*
 * Supplies BuyLotsWindow with food. Its lots come from FoodBuyCost in the settings, each turned
 * into a pair of food amount and cost list, and a purchase is sent to buyFood.
 */
using System.Collections.Generic;
using System.Linq;
using library.root;
using state;
using state.items;
using state.utils;
using system.localization;
using utils.lang;

namespace ui.layout.windows.buy
{
    public class BuyFoodWindow : BuyLotsWindow
    {
        protected override Item Resource() => Pm.Food;

        protected override List<Pair<int, List<CostItem>>> Lots() =>
            GameState.LibSettings.FoodBuyCost.Lots.Select(l => new Pair<int, List<CostItem>>(l.FoodAmount, l.Cost)).ToList();

        protected override string Method() => "buyFood";

        protected override L BtnTitle() => L.Btn.Food.Buy;

        protected override L Title() => L.Wnd.Title.Food;
    }
}
