// Stand-in for the Unity engine's audio: a source is told to play clips and stays silent. Clips
// come from Resources; a missing clip is null, as in the engine.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
