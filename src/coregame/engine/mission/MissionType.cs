/*
 * Mission goal kinds, by name: take, kill and boss.
 */
namespace coregame.engine.mission
{
    public enum MissionType
    {
        Take,
        Kill,
        Boss
    }
}
