/*
 * A data-less tutorial step kind, built only through the base constructor.
 */
using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Shows the swipe hint.
    /// </summary>
    public class TutorialItemActionsShowSwipe : TutorialItemActions
    {
        /// <summary>
        /// Nothing is read here beyond what the base constructor takes from the node.
        /// </summary>
        public TutorialItemActionsShowSwipe(JSONNode config) : base(config) {
        }
    }
}
