using System.Collections.Generic;
using System.Linq;
using ui.rpc;
using ui.scene;
using ui.x.prop;
using utils.lang;
using utils.SimpleJSON;

namespace state.arena
{
    /// <summary>
    /// The player's arena tournament: place, points, when it ends, the arena shop, and the reward
    /// of the last tournament until it is taken (the marker).
    /// </summary>
    public class ArenaState
    {
        public readonly AVar<int> Place = new AVar<int>(0);
        public readonly AVar<int> Points = new AVar<int>(0);
        private readonly AVar<int> _endTs = new AVar<int>(0);
        public readonly Prop<int> TimeToEnd;
        public readonly AVar<List<ArenaShopItem>> Shop = new AVar<List<ArenaShopItem>>(new List<ArenaShopItem>());
        public List<Pair<int, int>> Reward = new List<Pair<int, int>>();
        private readonly AVar<bool> _rewardReady = new AVar<bool>(false);
        public readonly Prop<bool> RewardMarker;

        public ArenaState()
        {
            TimeToEnd = AFunc<int>.Of(_endTs, Ticker.ServerClock, (e, c) => e - c);
            RewardMarker = _rewardReady;
        }

        public void UpdateState(JSONNode config)
        {
            Place.Set(config["place"].AsInt);
            Points.Set(config["points"].AsInt);
            _endTs.Set(config["tournamentEndTimestamp"].AsInt);
            Shop.Set(config["shop"].AsArray.Children.Select(s => new ArenaShopItem(s)).ToList());
            Reward = config["reward"].AsArray.Children.Select(r => new Pair<int, int>(r["typeId"].AsInt, r["amount"].AsInt)).ToList();
            _rewardReady.Set(Reward.Count > 0 && !config["rewardFarmed"].AsBool);
        }

        public bool TournamentExpired()
        {
            return Ticker.ServerClock.Get() >= _endTs.Get();
        }

        /// <summary>
        /// Takes the last tournament's reward; the server adds it to the player's items.
        /// </summary>
        public void SetRewardFarmed()
        {
            _rewardReady.Set(false);
            Rpc.BgQuery("arenaRewardFarm", null, null);
        }
    }
}
