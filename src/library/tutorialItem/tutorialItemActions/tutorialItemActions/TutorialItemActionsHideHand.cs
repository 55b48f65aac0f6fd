/*
 * A tutorial step kind that holds no data fields of its own.
 */
using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Hides the pointing hand.
    /// </summary>
    public class TutorialItemActionsHideHand : TutorialItemActions
    {
        /// <summary>
        /// Reads no key itself; the whole JSON node goes to the base constructor.
        /// </summary>
        public TutorialItemActionsHideHand(JSONNode config) : base(config) {
        }
    }
}
