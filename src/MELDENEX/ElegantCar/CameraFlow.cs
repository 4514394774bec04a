using UnityEngine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Keeps the camera at the offset it had from the car when the scene started.
    /// </summary>
    public class CameraFlow : MonoBehaviour
    {
        private Vector3 offset;
        private bool follow = true;

        void Start()
        {
            offset = transform.position - Game.Instance.car.transform.position;
        }

        void LateUpdate()
        {
            if (follow)
            {
                transform.position = Game.Instance.car.transform.position + offset;
            }
        }

        /// <summary>
        /// Back behind the car at the start of a run, following again.
        /// </summary>
        public void Reset()
        {
            follow = true;
            transform.position = Game.Instance.car.transform.position + offset;
        }

        /// <summary>
        /// The camera stops where it is and watches the car slide into the terminal.
        /// </summary>
        public void SuccessCamera()
        {
            follow = false;
        }
    }
}
