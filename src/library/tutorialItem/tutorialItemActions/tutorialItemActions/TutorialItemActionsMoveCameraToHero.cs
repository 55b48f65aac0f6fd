using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Moves the camera back to the hero.
    /// </summary>
    public class TutorialItemActionsMoveCameraToHero : TutorialItemActions
    {
        public TutorialItemActionsMoveCameraToHero(JSONNode config) : base(config) {
        }
    }
}
