/*
 * Tracks one raid boss: its library data, its remaining hit points, a derived progress fraction, a
 * sorted leaderboard and the server room it is bound to. It also drives the open, attack and
 * finish flow through RPC queries and windows. _roomId is -1 while no room is known.
 * UpdateFromJson sets it, and kill, expiry and SetDirty reset it. OpenRaid fetches the boss again
 * whenever the id is negative. _windowOpen is set from outside through SetWindowOpenState, and it
 * decides whether server events close the open windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using state.utils;
using system.ws;
using ui.layout.core;
using ui.managers;
using ui.rpc;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.raid
{
    public class RaidItem : IDirtyHolder
    {
        public readonly int Id;
        public readonly library.root.RaidBossData LibItem;
        public readonly AVar<int> HpLeft = new AVar<int>(0);
        public readonly Prop<double> Progress;
        public AVar<List<RaidTopEntry>> Top = new AVar<List<RaidTopEntry>>(new List<RaidTopEntry>());

        public Prop<bool> PowerUp;
        private bool _windowOpen;

        public RaidItem(library.root.RaidBossData raidBossData)
        {
            // Registers the item with WsDispatcher's reconnect handling. SetDirty, this item's
            // IDirtyHolder member, clears the room id so that the next OpenRaid fetches it again.
            WsDispatcher.DirtyOnReconnect(this);
            LibItem = raidBossData;
            Id = LibItem.TypeId;
            // Maps HpLeft to a fraction of the library's HitPoints. For example, 250 left of 1000
            // gives 0.25.
            Progress = HpLeft.Map(v => (double)v / LibItem.HitPoints);
            // True while the player holds any amount of the boss's power-up resource.
            PowerUp = GameState.OfTypeId(raidBossData.PowerUpResourceId).NumValue.Map(v => v > 0);
        }

        private int _roomId = -1;
        /// <summary>
        /// Ruby price checked by DoPowerUp. RaidState.InitFromLib sets it from the library
        /// settings.
        /// </summary>
        public static int PowerUpCost;

        public void UpdateFromJson(JSONNode config)
        {
            _roomId = config["roomId"].AsInt;
            HpLeft.Set(config["leftHitPoints"].AsInt);
            // The leaderboard is rebuilt in ascending Place order, whatever order the server
            // sends.
            Top.Set(config["top"].AsArray.Children.Select(e => new RaidTopEntry(e)).OrderBy(e => e.Place).ToList());

            // An update that finds the boss dead while the raid window is open closes all windows
            // and shows the victory screen.
            if (_windowOpen && HpLeft.Get() == 0)
            {
                MWindow.PopAll();
                MWindow.AhoyRaidVictory(0, 0);
            }
        }

        public void SetKilled(JSONNode payload)
        {
            var roomId = payload["roomId"].AsInt;
            // Events for any room other than the current one are ignored, so an old kill notice
            // cannot clear a newer room.
            if (roomId != _roomId)
            {
                return;
            }

            // Clearing the room makes the next OpenRaid fetch a fresh one.
            _roomId = -1;
            if (_windowOpen)
            {
                MWindow.PopAll();
            }
        }

        public void SetExpired(JSONNode payload)
        {
            var roomId = payload["roomId"].AsInt;
            // Same room check as SetKilled. Expiry is handled exactly like a kill.
            if (roomId != _roomId)
            {
                return;
            }

            _roomId = -1;
            if (_windowOpen)
            {
                MWindow.PopAll();
            }
        }

        public void SetDirty()
        {
            _roomId = -1;
        }

        public void SetWindowOpenState(bool open)
        {
            _windowOpen = open;
        }

        public bool IsUnlocked()
        {
            // Unlocked only when the unlock mission's value is exactly 1.
            return GameState.OfTypeId(LibItem.UnlockMissionId).NumValue.Get() == 1;
        }

        public void DoPowerUp()
        {
            // Checks rubies locally against PowerUpCost before querying. No response handler is
            // passed.
            if (Pm.Ruby.NumValue.Get() >= PowerUpCost)
            {
                Rpc.SpinnerQuery("raidBossPowerUp", new JSONObject {{"bossId", LibItem.TypeId}});
            }
            else
            {
                MWindow.NoRubies();
            }
        }
        
        public void OpenRaid(bool selectTeam = false)
        {
            // With no known room, fetches the boss, applies the response and calls OpenRaid again,
            // which then takes the else branch. If the response still leaves a negative room id,
            // the callback throws instead of looping.
            if (_roomId < 0)
            {
                Rpc.SpinnerQuery("raidBossGet", new JSONObject {{"bossId", LibItem.TypeId}}, node =>
                {
                    UpdateFromJson(node);
                    if (_roomId < 0)
                    {
                        throw new InvalidOperationException("Unknown room id");
                    }

                    OpenRaid(selectTeam);
                });
            }
            else
            {
                // A living boss opens the raid window, with team selection stacked on top when
                // asked. A dead boss goes straight to the victory screen with zero figures.
                if (HpLeft.Get() > 0)
                {
                    MWindow.Raid(this);
                    if (selectTeam)
                    {
                        MWindow.RaidSelectTeam(this);
                    }
                }
                else
                {
                    MWindow.AhoyRaidVictory(0, 0);
                }
            }
        }

        public void Start(List<int> team)
        {
            var arr = new JSONArray();
            foreach (var heroId in team)
            {
                arr.Add(heroId);
            }

            // Captures the room id now, so the callback still uses the attacked room even if
            // _roomId is reset in the meantime.
            var roomId = _roomId;
            Rpc.SpinnerQuery("raidBossAttack", new JSONObject {{"bossRoomId", roomId}, {"heroes", arr}}, resp =>
            {
                MWindow.PopAll();
                // The RaidSandbox instance is not stored here.
                new RaidSandbox(resp["attemptId"], roomId, resp);
            });
        }

        public static void CompleteRaid(int attemptId, IEnumerable<string> moves)
        {
            JSONArray arr;
            // arr is assigned inside the initializer so that moves can be appended after the call
            // object is built.
            var call = new JSONObject {{"moves", arr = new JSONArray()}, {"attemptId", attemptId}};

            foreach (var move in moves)
            {
                arr.Add(move);
            }

            Rpc.SpinnerQuery("raidBossAttackEnd", call, resp =>
            {
                var leftHitPoints = resp["leftHitPoints"].AsInt;
                var fullHp = resp["fullHp"].AsInt;
                var inflictedDamage = resp["inflictedDamage"].AsInt;
                var bossId = resp["bossId"].AsInt;
                var icon = resp["icon"].Value;
                // Zero hit points left means this attempt finished the boss. Otherwise the defeat
                // window also receives Gs.Raid's entry for the returned boss id.
                if (leftHitPoints == 0)
                {
                    MWindow.AhoyRaidVictory(fullHp, inflictedDamage, icon, true);
                }
                else
                {
                    MWindow.AhoyRaidDefeat(fullHp, leftHitPoints, inflictedDamage, icon, Gs.Raid[bossId]);
                }
            });
        }
    }
}
