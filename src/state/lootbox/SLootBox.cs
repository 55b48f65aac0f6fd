using library.lootBox;
using system.localization;
using ui.managers;
using ui.q.lego.@alias;
using ui.rpc;
using ui.scene;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.lootbox
{
    /// <summary>
    /// A loot box: how many the player may open for free now, and when the next one comes.
    /// </summary>
    public class SLootBox
    {
        public readonly LootBox LibItem;
        public readonly AVar<int> Amount = new AVar<int>(0);
        private readonly AVar<int> _refillTs = new AVar<int>(0);
        public readonly Prop<int> TimeToRefill;
        public readonly Prop<bool> ShowTimer;

        public SLootBox(LootBox libItem)
        {
            LibItem = libItem;
            TimeToRefill = AFunc<int>.Of(_refillTs, Ticker.ServerClock, (r, c) => r - c);
            ShowTimer = Amount.Map(a => a == 0);
        }

        public void UpdateFromJson(JSONNode config)
        {
            Amount.Set(config["amount"].AsInt);
            _refillTs.Set(config["refillTimestamp"].AsInt);
        }

        /// <summary>
        /// Opens a box; the server picks its rewards, which are then shown.
        /// </summary>
        public void Open()
        {
            Rpc.SpinnerQuery("lootBoxOpen", new JSONObject {{"typeId", LibItem.TypeId}}, MWindow.Rewards);
        }

        public IObj GetButton()
        {
            return X.Div()[
                X.BtnSliced("splash.btn.green", ShowTimer.Not(), Open, 176, null, 0, 0, 0, 4, r: true)[Txt.BtnGreen(L.Btn.Free)],
                X.ImgSliced("ui.btn.dark", ShowTimer, 176, null, 0, 0, 0, 4)[Txt.BtnDisabled(L.Btn.Free)]
            ];
        }
    }
}
