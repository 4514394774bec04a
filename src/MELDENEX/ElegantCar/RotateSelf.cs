using UnityEngine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Spins the object about its own Y axis by rotateSpeed degrees per frame, so speed depends on
    /// frame rate.
    /// </summary>
    public class RotateSelf : MonoBehaviour
    {
        public float rotateSpeed;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(new Vector3(0, rotateSpeed, 0), Space.Self);
        }
    }
}
