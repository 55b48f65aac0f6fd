/*
 * Mission progress: not done, main goal done, or all goals done.
 */
namespace coregame.engine.mission
{
    public enum CompleteStatus
    {
        NotCompleted,
        CompletedMain,
        CompletedAll
    }
}
