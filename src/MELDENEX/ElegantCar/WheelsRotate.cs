/*
 * Spins the object around its local X axis by rotateSpeed degrees every frame. The default of 5
 * gives 300 degrees per second at 60 frames per second.
 */
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class WheelsRotate : MonoBehaviour
    {
        bool mRotate;
        public float rotateSpeed = 5f;
        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(new Vector3(rotateSpeed, 0, 0), Space.Self);
        }

        public void StartRotate()
        {
            mRotate = true;
        }

        public void StopRotate()
        {
            mRotate = false;
        }
    }
}
