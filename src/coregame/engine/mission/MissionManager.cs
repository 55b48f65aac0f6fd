/*
 * Builds the mission entries from config and routes each offered type id to the Take and Kill
 * entries. It reports progress to StatMgr and the renderer header and tracks how many entries have
 * completed. Status is stored in Field mode and derived from StatMgr in Raid mode. In Raid mode,
 * progress is the summed health of the bosses on the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static coregame.engine.clinq.Map;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.support;
using coregame.engine.tile;
using utils.SimpleJSON;

namespace coregame.engine.mission
{
    public class MissionManager
    {
        /// <summary>
        /// Counts entries that turned complete during OfferMissionObject.
        /// </summary>
        private int _completedCount;
        private CompleteStatus _status;

        public readonly List<MissionEntry> Missions = new List<MissionEntry>();

        public MissionManager(JSONNode config)
        {
            // The setter writes the field directly, so construction does not depend on the game
            // mode.
            Status = CompleteStatus.NotCompleted;
            foreach (JSONNode node in config["entries"].AsArray)
            {
                Missions.Add(MissionEntryFactory.FromJson(node));
            }
        }

        /// <summary>
        /// Field uses the stored status and Raid asks StatMgr. Any other mode throws.
        /// </summary>
        public CompleteStatus Status
        {
            get
            {
                var ctx = Context.Instance;
                switch (ctx.GameMode)
                {
                    case GameMode.Field:
                        return _status;
                    case GameMode.Raid:
                        return ctx.StatMgr.RaidComplete() ? CompleteStatus.CompletedAll : CompleteStatus.NotCompleted;
                }

                throw new InvalidOperationException("Unknown game mode");
            }
            private set { _status = value; }
        }

        public void UpdateRaidProgress(Context ctx)
        {
            if (ctx.GameMode != GameMode.Raid)
            {
                return;
            }

            // Sums Health over Boss and SnakeHead objects, with mirages counting as 0; each
            // matched object is cast to Boss.
            var hp = Q.Filter(MapObjectType.Boss, MapObjectType.SnakeHead).Select<int>(m => ((Boss) m).IsMirage() ? 0 : ((Boss) m).Health).Sum();
            ctx.StatMgr.UpdateRaidProgress(hp);
            ctx.Then(ctx.Renderer.UpdateHeaderParam(0, hp));
        }
        
        /// <summary>
        /// Offers one type id to every incomplete entry and returns true if any entry counted it.
        /// An entry is counted as complete in the same call it turns complete, because later calls
        /// skip it at the top, so _completedCount rises once per entry.
        /// </summary>
        public bool OfferMissionObject(Context ctx, int typeId)
        {
            var result = false;
            foreach (MissionEntry entry in Missions)
            {
                if (entry.IsComplete())
                {
                    continue;
                }
                
                var entryResult = false;
                switch (entry.GetMissionType())
                {
                    case MissionType.Take:
                        // Only Take and Kill entries accept offers; other types get only the
                        // completion check below.
                        entryResult = ((TakeMission) entry).Offer(typeId);
                        break;
                    case MissionType.Kill:
                        entryResult = ((KillMission) entry).Offer(typeId);
                        break;
                }

                if (entryResult)
                {
                    ctx.StatMgr.UpdateMissionProgress(entry.Id, entry.Progress);
                    ctx.Then(ctx.Renderer.UpdateHeaderParam(entry.Id, entry.Progress));
                }

                if (entry.IsComplete())
                {
                    _completedCount++;
                    if (entry.Main)
                    {
                        // When this entry is also the last one, the CompletedAll check below
                        // overrides CompletedMain.
                        Status = CompleteStatus.CompletedMain;
                    }

                    if (_completedCount == Missions.Count)
                    {
                        Status = CompleteStatus.CompletedAll;
                    }
                }

                result |= entryResult;
            }

            return result;
        }
    }
}
