/*
 * Take mission that counts offers of one configured type id until the configured count is reached.
 */
using utils.SimpleJSON;

namespace coregame.engine.mission
{
    public class TakeMission : MissionEntry
    {
        private readonly int _targetTypeId;

        public TakeMission(JSONNode config) : base(config)
        {
            _targetTypeId = config["targetTypeId"].AsInt;
            Required = config["count"].AsInt;
        }

        /// <summary>
        /// Returns true only when the offer was counted. With count 1, the first matching offer
        /// completes the mission and later offers return false.
        /// </summary>
        public bool Offer(int typeId)
        {
            if (typeId != _targetTypeId || Progress >= Required)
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
            return MissionType.Take;
        }
    }
}
