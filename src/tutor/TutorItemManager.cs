/*
 * Decides whether a tutorial item may start, and records non-repeatable items as done in local
 * storage.
 */
using System;
using library.requirements;
using library.tutorialItem;
using library.tutorialItem.tutorialItem;
using state;
using state.checker;
using system.storage;

namespace tutor
{
    public static class TutorItemManager
    {
        public static bool CanRun(TutorialItem tutorialItem)
        {
            if (!tutorialItem.Repeatable && LocalStorage.LocalTutorial.Contains(tutorialItem.ScenarioId))
            {
                return false;
            }


            var splits = GameState.UserProfile.Splits;

            // Split id 0 means no split test. A user with no value for that split also passes;
            // only a known value outside the item's groups rejects it.
            if (tutorialItem.Split.SplitId != 0 &&
                splits.ContainsKey(tutorialItem.Split.SplitId) &&
                !tutorialItem.Split.Group.Contains(splits[tutorialItem.Split.SplitId])
            )
            {
                return false;
            }

            if (tutorialItem is TutorialItemAfterMission)
            {
                if (!ReqChecker.CheckOk(((TutorialItemAfterMission) tutorialItem).Trigger.Requirements))
                {
                    return false;
                }
            }
            
            return true;
        } 

        public static void MarkCompleted(TutorialItem tutorialItem)
        {
            // Repeatable items are never recorded, which matches CanRun skipping the completion
            // check for them.
            if (tutorialItem.Repeatable)
            {
                return;
            }

            // The list is read, extended and assigned back, so the LocalTutorial setter receives
            // the changed list.
            var tutorialIds = LocalStorage.LocalTutorial;
            tutorialIds.Add(tutorialItem.ScenarioId);
            LocalStorage.LocalTutorial = tutorialIds;
        }
    }
}
