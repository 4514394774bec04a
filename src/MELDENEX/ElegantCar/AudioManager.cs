using System.Collections.Generic;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Plays the game's sounds: one AudioSource per sound type (the Audios.*Type keys), so a new
    /// clip of a type cuts the one playing. Clips load from Resources "Audios/" + clip name.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager _instance;
        private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
        private bool mute;

        /// <summary>
        /// The scene's AudioManager, or a new one that lives across scenes.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<AudioManager>();
                    if (_instance == null)
                    {
                        _instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }
                return _instance;
            }
        }

        public void PlayAudio2D(string type, string clip, bool loop = false, float delay = 0f)
        {
            AudioSource source;
            if (!sources.TryGetValue(type, out source))
            {
                source = gameObject.AddComponent<AudioSource>();
                source.mute = mute;
                sources[type] = source;
            }
            source.clip = Resources.Load<AudioClip>("Audios/" + clip);
            source.loop = loop;
            source.PlayDelayed(delay);
        }

        public void StopAudio(string type)
        {
            AudioSource source;
            if (sources.TryGetValue(type, out source))
            {
                source.Stop();
            }
        }

        public void MuteAudioAll(bool isMute)
        {
            mute = isMute;
            foreach (var source in sources.Values)
            {
                source.mute = isMute;
            }
        }
    }
}
