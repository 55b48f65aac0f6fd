using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// One blow from the character AttackerId at the character TargetId.
    /// </summary>
    public class TutorialItemActionsAttack : TutorialItemActions
    {
        public readonly int AttackerId;
        public readonly int TargetId;
        public TutorialItemActionsAttack(JSONNode config) : base(config) {
            AttackerId = config["attackerId"].AsInt;
            TargetId = config["targetId"].AsInt;
        }
    }
}
