using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Shows the pointing hand over the tile X, Y.
    /// </summary>
    public class TutorialItemActionsShowHand : TutorialItemActions
    {
        public readonly int X;
        public readonly int Y;
        public TutorialItemActionsShowHand(JSONNode config) : base(config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }
    }
}
