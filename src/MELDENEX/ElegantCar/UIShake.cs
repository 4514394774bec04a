/*
 * Swings the object about its Z axis by 5 degrees per frame, reversing when the angle leaves a
 * narrow band around zero.
 */
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class UIShake : MonoBehaviour
    {
        Vector3 origin = new Vector3(0, 0, 30);
        Vector3 target = new Vector3(0, 0, -30);
        bool turnRight = true;

        // Use this for initialization
        void Start()
        {
            
        }

        private void OnEnable()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Angles between 15 and 345 trigger a flip. From 0 the object turns down to 345 (-15),
            // flips, and climbs to 20 before flipping back.
            if (transform.rotation.eulerAngles.z > 15)
            {
                if (transform.rotation.eulerAngles.z <= 345)
                {
                    turnRight = !turnRight;
                }

            }
            if (turnRight)
            {
                transform.Rotate(0, 0, -5);
            }
            else
            {
                transform.Rotate(0, 0, 5);
            }
        }
    }
}
