/*
 * Restarts every ParticleSystem on this object and its active children. Each one is stopped and
 * then played, so an effect already running starts over from the beginning.
 */
using UnityEngine;
using RoadCar.Sprite;

namespace RoadCar.Sprite
{
    public class ParticleCtrl : MonoBehaviour
    {
        public void PlayParticle() {
            ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.Stop();
                particle.Play();
            }
        }
    }
}
