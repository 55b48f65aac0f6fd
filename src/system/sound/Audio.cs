using UnityEngine;

namespace system.sound
{
    /// <summary>
    /// Sounds and music: each call plays its named clip from the Sound folder of the resources.
    /// </summary>
    public static class Audio
    {
        private static AudioSource _source;

        public static void CoreEffect(string key) => Play("effect." + key);
        public static void Victory() => Play("victory");
        public static void Defeat() => Play("defeat");
        public static void Jungle() => Play("ambient.jungle");
        public static void Seagull() => Play("ambient.seagull");

        private static void Play(string clip)
        {
            if (_source == null)
            {
                _source = new GameObject("Audio").AddComponent<AudioSource>();
            }

            _source.PlayOneShot(Resources.Load<AudioClip>("Sound/" + clip));
        }
    }
}
