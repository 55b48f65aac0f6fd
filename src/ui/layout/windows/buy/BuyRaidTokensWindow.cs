/*
 * Supplies BuyLotsWindow with the raid token as the resource to buy, the token lots from library
 * settings, the server method name and the titles.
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
    public class BuyRaidTokensWindow : BuyLotsWindow
    {
        protected override Item Resource() => Pm.RaidToken;

        /// <summary>
        /// Each configured lot becomes a pair of its token amount and its cost list, in the order
        /// the settings list them.
        /// </summary>
        protected override List<Pair<int, List<CostItem>>> Lots() =>
            GameState.LibSettings.RaidTokenBuyCost.Lots.Select(l => new Pair<int, List<CostItem>>(l.TokenAmount, l.Cost)).ToList();

        protected override string Method() => "buyRaidTokens";

        protected override L BtnTitle() => L.Btn.Raidtoken.Buy;

        protected override L Title() => L.Wnd.Title.Raidtoken;
    }
}
