using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Shows the arrow at the complete button.
    /// </summary>
    public class TutorialItemActionsArrow : TutorialItemActions
    {
        public TutorialItemActionsArrow(JSONNode config) : base(config) {
        }
    }
}
