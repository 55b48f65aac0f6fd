/*
 * Holds reward pairs of type id and amount and turns them into a list of icon type ids for the
 * renderer. A JSON-built instance expands amounts per type. A list-built instance is in Pvp mode
 * and shows one icon per pair whatever its amount. When no icons result, the renderer's Empty
 * chain is returned instead of ShowReward.
 */
using System.Collections.Generic;
using coregame.engine.ctx;
using coregame.engine.tile;
using state;
using utils.lang;
using utils.SimpleJSON;

namespace coregame.engine.mapobject
{
    public class Rewards
    {
        private bool _pvpMode;
        private readonly List<Pair<int, int>> _rewards = new List<Pair<int, int>>();

        public Rewards(JSONNode config)
        {
            foreach (JSONNode inner in config.AsArray)
            {
                _rewards.Add(new Pair<int, int>(inner["typeId"].AsInt, inner["amount"].AsInt));
            }
        }

        /// <summary>
        /// Keeps the caller's list itself, so later changes to that list appear in ShowRewards.
        /// </summary>
        public Rewards(List<Pair<int, int>> rewards)
        {
            _rewards = rewards;
            _pvpMode = true;
        }

        public Chainable ShowRewards(Tile location, Context ctx)
        {
            var rewards = new List<int>();
            if (_pvpMode)
            {
                foreach (var pair in _rewards)
                {
                    rewards.Add(pair.First);
                }
            }
            else
            {
                foreach (var pair in _rewards)
                {
                    // Gold, experience and team experience show one icon whatever their amount;
                    // every other type shows one icon per unit of amount. An amount of 0 shows
                    // nothing.
                    if (pair.First == PermanentId.IdGold || pair.First == PermanentId.IdExperience || pair.First == PermanentId.TeamXp)
                    {
                        rewards.Add(pair.First);
                        continue;
                    }

                    // Example: pairs [(gold, 500), (A, 3)] give icons [gold, A, A, A].
                    for (var i = 0; i < pair.Second; i++)
                    {
                        rewards.Add(pair.First);
                    }
                }
            }

            return rewards.Count > 0 ? ctx.Renderer.ShowReward(rewards, location, _pvpMode) : ctx.Renderer.Empty();
        }
    }
}
