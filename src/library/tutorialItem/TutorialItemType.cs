/*
 * Tags each TutorialItem subclass, matching its three JSON type strings.
 */
namespace library.tutorialItem
{
    public enum TutorialItemType
    {
        InMission,
        AfterMission,
        AfterMissionLose
    }
}
