/*
 * Kill mission that counts offered type ids found in its target list, up to the configured count.
 */
using System.Collections.Generic;
using utils.SimpleJSON;

namespace coregame.engine.mission
{
    public class KillMission : MissionEntry
    {
        private readonly List<int> _targetTypeIds = new List<int>();

        public KillMission(JSONNode config) : base(config)
        {
            foreach (JSONNode node in config["targetTypeIds"].AsArray)
            {
                _targetTypeIds.Add(node.AsInt);
            }

            Required = config["count"].AsInt;
        }

        /// <summary>
        /// Returns true only when the offer was counted. Example: with count 2, two matching offers
        /// bring Progress to 2, and a third returns false.
        /// </summary>
        public bool Offer(int typeId)
        {
            if (!_targetTypeIds.Contains(typeId) || Progress >= Required)
            {
                return false;
            }

            Progress++;
            return true;
        }

        public override bool IsComplete()
        {
            return Progress == Required;
        }


        public override MissionType GetMissionType()
        {
            return MissionType.Kill;
        }
    }
}
