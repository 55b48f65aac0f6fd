using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Moves the camera to the tile X, Y.
    /// </summary>
    public class TutorialItemActionsMoveCamera : TutorialItemActions
    {
        public readonly int X;
        public readonly int Y;
        public TutorialItemActionsMoveCamera(JSONNode config) : base(config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }
    }
}
