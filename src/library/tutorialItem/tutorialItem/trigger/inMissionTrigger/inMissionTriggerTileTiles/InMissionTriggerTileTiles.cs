using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger.inMissionTriggerTileTiles
{
    /// <summary>
    /// One trigger tile, X and Y on the mission field.
    /// </summary>
    public class InMissionTriggerTileTiles
    {
        public readonly int X;
        public readonly int Y;
        public InMissionTriggerTileTiles(JSONNode config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }
    }
}
