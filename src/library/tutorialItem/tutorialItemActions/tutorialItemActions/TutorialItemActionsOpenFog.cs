using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Opens the fog in a square of Radius around X, Y.
    /// </summary>
    public class TutorialItemActionsOpenFog : TutorialItemActions
    {
        public readonly int X;
        public readonly int Y;
        public readonly int Radius;
        public TutorialItemActionsOpenFog(JSONNode config) : base(config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
            Radius = config["radius"].AsInt;
        }
    }
}
