using system.storage;
using ui.x.prop;
using UnityEngine;

namespace system.sound
{
    /// <summary>
    /// Sounds and music: each call plays its named clip from the Sound folder of the resources,
    /// unless the settings turned it off (the ambient clips are music, the others sounds).
    /// </summary>
    public static class Audio
    {
        private static AudioSource _source;

        public static void CoreEffect(string key) => Play("effect." + key, LocalStorage.Sound);
        public static void Victory() => Play("victory", LocalStorage.Sound);
        public static void Defeat() => Play("defeat", LocalStorage.Sound);
        public static void Jungle() => Play("ambient.jungle", LocalStorage.Music);
        public static void Seagull() => Play("ambient.seagull", LocalStorage.Music);

        private static void Play(string clip, AVar<bool> on)
        {
            if (!on.Get())
            {
                return;
            }

            if (_source == null)
            {
                _source = new GameObject("Audio").AddComponent<AudioSource>();
            }

            _source.PlayOneShot(Resources.Load<AudioClip>("Sound/" + clip));
        }
    }
}
