using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Puts the map object Id on the tile X, Y.
    /// </summary>
    public class TutorialItemActionsMove : TutorialItemActions
    {
        public readonly int Id;
        public readonly int X;
        public readonly int Y;
        public TutorialItemActionsMove(JSONNode config) : base(config) {
            Id = config["id"].AsInt;
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }
    }
}
