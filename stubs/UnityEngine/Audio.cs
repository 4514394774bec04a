// Stands in for Unity's audio: AudioClip placeholders and an AudioSource that plays silently for the clip's length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; a placeholder clip lasts one second.</summary>
		public float length { get; } = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, mute;
		bool playing;
		float startedAt;

		static float Now { get { return Time.realtimeSinceStartup; } }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Now - startedAt < clip.length); }
		}

		public void Play() { PlayDelayed(0); }

		// Counts as playing from the call on, as in Unity.
		public void PlayDelayed(float delay)
		{
			playing = true;
			startedAt = Now + delay;
		}

		public void Stop() { playing = false; }
	}
}
