using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// A step outside the battle: points at the button registered under Tag.
    /// </summary>
    public class TutorialItemActionsMetagame : TutorialItemActions
    {
        public readonly string Tag;
        public TutorialItemActionsMetagame(JSONNode config) : base(config) {
            Tag = config["tag"].Value;
        }
    }
}
