using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Zooms the field to normal (Normal) or out.
    /// </summary>
    public class TutorialItemActionsZoom : TutorialItemActions
    {
        public readonly bool Normal;
        public TutorialItemActionsZoom(JSONNode config) : base(config) {
            Normal = config["normal"].AsBool;
        }
    }
}
