// Stands in for Unity's Animator and ParticleSystem: holders of the state the code sets and reads.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// No animation clips or controllers exist here, so there is no state to move to.
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }

		// As in Unity, the systems below this one start and stop with it.
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Family(withChildren)) p.playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Family(withChildren)) p.playing = false;
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}
}
