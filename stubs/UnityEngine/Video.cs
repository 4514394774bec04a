// Stands in for UnityEngine.Video: VideoClip placeholders and a VideoPlayer that plays silently for the clip's length.
namespace UnityEngine.Video
{
	public class VideoClip : Object
	{
		/// <summary>Seconds; a placeholder clip lasts five seconds.</summary>
		public double length { get; } = 5;
	}

	public class VideoPlayer : Behaviour
	{
		public VideoClip clip;
		bool playing;
		float startedAt;

		public bool isPlaying { get { return playing; } }
		public double time { get { return playing ? Time.realtimeSinceStartup - startedAt : 0; } }

		public void Play()
		{
			if (clip == null) return;
			startedAt = Time.realtimeSinceStartup;
			if (!playing) EngineHost.UpdateStep += Tick;
			playing = true;
		}

		public void Stop()
		{
			if (playing) EngineHost.UpdateStep -= Tick;
			playing = false;
		}

		void Tick()
		{
			if (this == null || clip == null) { Stop(); return; }
			if (time >= clip.length) Stop();
		}
	}
}
