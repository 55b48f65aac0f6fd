using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// A story dialog line; Left puts the speaker on the left.
    /// </summary>
    public class TutorialItemActionsDialogue : TutorialItemActions
    {
        public readonly string TextKey;
        public readonly string NpcKey;
        public readonly bool Left;
        public TutorialItemActionsDialogue(JSONNode config) : base(config) {
            TextKey = config["textKey"].Value;
            NpcKey = config["npcKey"].Value;
            Left = config["left"].AsBool;
        }
    }
}
