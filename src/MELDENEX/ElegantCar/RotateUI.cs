using UnityEngine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Rotates by the given Euler step every frame in local space. The rate depends on frame rate.
    /// </summary>
    public class RotateUI : MonoBehaviour
    {

        public Vector3 rotateSpeed;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(rotateSpeed, Space.Self);
        }
    }
}
