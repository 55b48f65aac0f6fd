/*
 * Plays tutorial scenarios and picks which one to start after missions. Scenarios.Register sorts
 * items by trigger type and calls Runner.Init to hook a tick handler, so it must run before any
 * scenario can play. Runner.Run queues a scenario's actions. The tick handler then takes one
 * action per step and either executes it or waits for a spinner to go away. It also sends stat
 * events for steps, forced ends and completion.
 */
using System.Linq;
using library;
using library.tutorialItem;
using library.tutorialItem.tutorialItem;
using library.tutorialItem.tutorialItemActions;
using state;
using system.stat;
using system.storage;
using tutor.tag;
using ui.managers;
using ui.scene;
using Action = System.Action;

namespace tutor.runner
{
    using System.Collections.Generic;
    using library.tutorialItem.tutorialItemActions.tutorialItemActions;
    using UnityEngine;

    public static class Runner
    {
        /// <summary>
        /// Tick state: 0 idle, 1 advance on the next tick, 2 take the next action, 3 wait for Ready
        /// or Run, 4 wait for the spinner tag to go away.
        /// </summary>
        private static int _status;
        private static readonly Queue<TutorialItemActionsMetagame> _actionQueue =
            new Queue<TutorialItemActionsMetagame>();

        public static bool HasActions()
        {
            return _actionQueue.Count > 0;
        }
        
        private static int _scenarioId;
        private static int _statCounter;

        public static void Run(TutorialItem tutorItem)
        {
            // The item is recorded as completed before any step runs, so a scenario abandoned
            // midway is not offered again unless it is repeatable.
            TutorItemManager.MarkCompleted(tutorItem);
            MOverlay.Shade();
            foreach (var action in tutorItem.Actions)
            {
                // Run does not clear the queue. Actions of a scenario still playing stay ahead,
                // while _scenarioId and the stat counter switch to the new one.
                _actionQueue.Enqueue((action as TutorialItemActionsMetagame));
            }

            _scenarioId = tutorItem.ScenarioId;
            _statCounter = 0;
            _status = 1;
        }

        public static void Ready()
        {
            _status = 1;
        }

        public static void Init()
        {
            Ticker.OnTick += () =>
            {
                switch (_status)
                {
                    case 1:
                        // Status 1 always costs one tick before the next action is taken.
                        _status = 2;
                        break;
                    case 2:
                        if (_actionQueue.Count > 0)
                        {
                            // Peek is used so the tag check runs before the action leaves the
                            // queue; an empty Tag skips the check.
                            var action = _actionQueue.Peek();

                            // If a step's target button is not on screen, the whole scenario is
                            // abandoned and reported as force-ended; a spinner step just goes on.
                            if (action.Tag.Length > 0 && action.Tag != "spinner" && !TagStorage.HasTag(action.Tag))
                            {
                                StatEvents.Global.TutorForceEndEvent(_scenarioId, action.SKey);
                                _actionQueue.Clear();
                                MOverlay.Unshade();
                                _status = 0;
                                return;
                            }

                            _actionQueue.Dequeue();
                            // A spinner step runs no action. Status 4 holds until the spinner tag
                            // is gone, then status 1 moves on to the next step.
                            if (action.Tag == "spinner")
                            {
                                _status = 4;
                            }
                            else
                            {
                                new TutorAction(action).Execute();
                                // Status 3 holds until Ready or a new Run sets it to 1; nothing in
                                // this handler leaves it.
                                _status = 3;                        
                            }

                            StatAction(action);
                        }
                        else
                        {
                            MOverlay.Unshade();
                            // Zeroing _scenarioId makes the completion event fire once and stops
                            // StatAction from logging until the next Run.
                            if (_scenarioId > 0)
                            {
                                StatEvents.Global.TutorialCompleteEvent(_scenarioId);
                                _scenarioId = 0;
                            }

                            _status = 0;
                        }

                        break;
                    case 3:
                        break;
                    case 4:
                        if (!TagStorage.HasTag("spinner"))
                        {
                            _status = 1;
                        }
                        break;
                }
            };
        }

        private static void StatAction(TutorialItemActions action)
        {
            if (_scenarioId <= 0)
            {
                return;
            }

            _statCounter++;
            // The counter rises for every logged step, so keys "", "intro", "" give i1, intro, i3.
            string skey = action.SKey == string.Empty ? "i" + _statCounter : action.SKey;
            StatEvents.Global.TutorialEvent(_scenarioId, skey, action.Type);
        }
    }
    
    /// <summary>
    /// Тригеры вызова туториалов
    /// </summary>
    public static class Scenarios
    {
        private static List<TutorialItemInMission> MissionItems = new List<TutorialItemInMission>();
        private static List<TutorialItemAfterMission> AfterMissionItems = new List<TutorialItemAfterMission>();
        private static List<TutorialItemAfterMissionLose> AfterMissionLose = new List<TutorialItemAfterMissionLose>();

        /// <summary>
        /// An item of any other type throws, leaving the items before it registered and Runner.Init
        /// not called.
        /// </summary>
        public static void Register(List<TutorialItem> tutor)
        {
            foreach (var tutorialItem in tutor)
            {
                switch (tutorialItem.GetTutorialItemType())
                {
                    case TutorialItemType.InMission:
                        MissionItems.Add(tutorialItem as TutorialItemInMission);
                        break;
                    case TutorialItemType.AfterMission:
                        AfterMissionItems.Add(tutorialItem as TutorialItemAfterMission);
                        break;
                    case TutorialItemType.AfterMissionLose:
                        AfterMissionLose.Add(tutorialItem as TutorialItemAfterMissionLose);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }

            // Each Register call runs Runner.Init again, which adds another tick handler.
            Runner.Init();
        }

        public static void RegisterMissionTutorials(int missionId, System.Action<TutorialItemInMission> handler)
        {
            foreach (var tutorialItem in MissionItems)
            {
                // MissionId 0 matches every mission. The handler gets every runnable match, in
                // registration order.
                if (tutorialItem.Trigger.MissionId == missionId || tutorialItem.Trigger.MissionId == 0)
                {
                    if (TutorItemManager.CanRun(tutorialItem))
                    {
                        handler.Invoke(tutorialItem);
                    }
                }
            }
        }

        public static void LoseMission(int id)
        {
            // The first runnable lose scenario in registration order is the one that runs.
            var scenario = AfterMissionLose.FirstOrDefault(TutorItemManager.CanRun);
            if (scenario != null)
            {
                Runner.Run(scenario);
            }
        }

        public static void CompleteMission(int id)
        {
            Debug.Log("Complete mission " + id);
            // A scenario for this exact mission wins over one with MissionId 0. With items for
            // missions 0 and 5 in that order, completing mission 5 runs the mission-5 item.
            var scenario = AfterMissionItems.FirstOrDefault(e => e.Trigger.MissionId == id && TutorItemManager.CanRun(e));

            if (scenario != null)
            {
                Runner.Run(scenario);
                return;
            }

            scenario = AfterMissionItems.FirstOrDefault(e => e.Trigger.MissionId == 0 && TutorItemManager.CanRun(e));
            if (scenario != null)
            {
                Runner.Run(scenario);
            }
        }
    }
}
