using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Plays the animation AssetKey on the tile X, Y.
    /// </summary>
    public class TutorialItemActionsAni : TutorialItemActions
    {
        public readonly string AssetKey;
        public readonly int X;
        public readonly int Y;
        public TutorialItemActionsAni(JSONNode config) : base(config) {
            AssetKey = config["assetKey"].Value;
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }
    }
}
