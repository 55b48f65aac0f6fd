// Stand-in for the Unity engine's audio: a source takes the clips it is told to play and stays
// silent. Clips come from Resources; a missing clip is null, as in the engine.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Not an engine member: the clip played last, or null.
        /// </summary>
        public AudioClip LastPlayed { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            LastPlayed = clip;
        }
    }
}
