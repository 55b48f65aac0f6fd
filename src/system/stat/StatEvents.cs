/*
 * Sends named analytics events to AppMetrica. Each method builds a JSON object from its parameters
 * and hands it to Report with a fixed event name. The three groups are reached through the static
 * instances Global, Complete and Spend. They hold no state, so the calls need no order.
 */
using utils.SimpleJSON;

namespace system.stat
{
    /// <summary>
    /// Named analytics events, handed on to the analytics SDK.
    /// </summary>
    public static class StatEvents
    {
        public static readonly GlobalEvents Global = new GlobalEvents();
        public static readonly CompleteEvents Complete = new CompleteEvents();
        public static readonly SpendEvents Spend = new SpendEvents();

        /// <summary>
        /// Every event passes through here as serialized JSON text. Changing an event name or
        /// payload key below changes what the analytics side receives.
        /// </summary>
        private static void Report(string name, JSONObject values)
        {
            AppMetrica.Instance.ReportEvent(name, values.ToString());
        }

        /// <summary>
        /// Tutorial progress: a scenario's steps, its end, and a scenario cut short.
        /// </summary>
        public class GlobalEvents
        {
            public void TutorialEvent(int scenarioId, string step, string action)
            {
                Report("tutorial", new JSONObject {{"scenario", scenarioId}, {"step", step}, {"action", action}});
            }

            public void TutorialCompleteEvent(int scenarioId)
            {
                Report("tutorial_complete", new JSONObject {{"scenario", scenarioId}});
            }

            public void TutorForceEndEvent(int scenarioId, string step)
            {
                Report("tutorial_force_end", new JSONObject {{"scenario", scenarioId}, {"step", step}});
            }
        }

        /// <summary>
        /// Levels reached: a collection's, a hero's level and tier, the team's.
        /// </summary>
        public class CompleteEvents
        {
            public void Collection(int typeId, int level)
            {
                Report("complete_collection", new JSONObject {{"typeId", typeId}, {"level", level}});
            }

            public void HeroLevel(int typeId, int level)
            {
                Report("complete_hero_level", new JSONObject {{"typeId", typeId}, {"level", level}});
            }

            /// <summary>
            /// The payload key here is "tier", not "level" as in the hero level event.
            /// </summary>
            public void HeroTier(int typeId, int tier)
            {
                Report("complete_hero_tier", new JSONObject {{"typeId", typeId}, {"tier", tier}});
            }

            /// <summary>
            /// Only the new level is sent; unlike the other completion events there is no typeId.
            /// </summary>
            public void TeamLevel(int level)
            {
                Report("complete_team_level", new JSONObject {{"level", level}});
            }
        }

        /// <summary>
        /// Reports an amount of one resource, by its type id, that the player spent.
        /// </summary>
        public class SpendEvents
        {
            public void Resource(int typeId, int amount)
            {
                Report("spend_resource", new JSONObject {{"typeId", typeId}, {"amount", amount}});
            }
        }
    }
}
