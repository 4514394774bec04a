/*
 * Holds a length value that SetLength overwrites; nothing in this class reads it.
 */
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class SingleGround : MonoBehaviour
    {
        public float length;
        void Start()
        {
        }

        void Update()
        {
        }

        public void SetLength(float l)
        {
            length = l;
        }
    }
}
