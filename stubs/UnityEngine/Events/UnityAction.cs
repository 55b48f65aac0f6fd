// Stand-in for the Unity engine's UnityEngine.Events.UnityAction: a handler with no arguments.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
