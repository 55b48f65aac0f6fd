using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Casts the mission skill with this SkillId.
    /// </summary>
    public class TutorialItemActionsUseSkill : TutorialItemActions
    {
        public readonly int SkillId;
        public TutorialItemActionsUseSkill(JSONNode config) : base(config) {
            SkillId = config["skillId"].AsInt;
        }
    }
}
