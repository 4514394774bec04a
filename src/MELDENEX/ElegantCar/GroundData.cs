/*
 * Per-section data read by CarSceneManager: sectionLength advances the track, and isDirect marks
 * whether the section runs straight along z.
 */
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class GroundData : MonoBehaviour
    {
        public float sectionLength;
        public float sectionWidth;

        public bool isDirect = true;
        void Start()
        {
        }

        void Update()
        {

        }



    }
}
