using UnityEngine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Sits on MainCar's rigidbody. The car is in the air while it touches no collider tagged
    /// "Ground". Staying off the ground for longer than maxAirTime means it fell off the road, which
    /// ends the run. The revive point is the start of the last straight (isDirect) section driven
    /// onto, where a revived car facing +z fits. Touching the terminal wins.
    /// </summary>
    public class CarCollision : MonoBehaviour
    {
        public bool isInAir;
        private const float maxAirTime = 1f;
        private float airTime;
        private int groundCount;
        private MainCar car;

        void Awake()
        {
            car = GetComponentInParent<MainCar>();
        }

        void Update()
        {
            // Only time in the air during play counts, so a revive or restart starts from zero.
            if (!isInAir || car.CarState != CarState.Ingame)
            {
                airTime = 0;
                return;
            }
            airTime += Time.deltaTime;
            if (airTime > maxAirTime)
            {
                Game.Instance.Die();
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == "Ground")
            {
                groundCount++;
                GroundData ground = collision.gameObject.GetComponentInParent<GroundData>();
                if (ground != null && ground.isDirect)
                {
                    car.SetDiePos(ground.transform.localPosition);
                }
                if (isInAir)
                {
                    isInAir = false;
                    car.ShowActionEnterGround();
                }
            }
            CheckTerminal(collision.transform);
        }

        void OnCollisionExit(Collision collision)
        {
            if (collision.gameObject.tag != "Ground" || --groundCount > 0)
            {
                return;
            }
            groundCount = 0;
            isInAir = true;
            if (car.CarState == CarState.Ingame)
            {
                car.ShowActionLeftGround();
            }
        }

        void OnTriggerEnter(Collider other)
        {
            CheckTerminal(other.transform);
        }

        /// <summary>
        /// CarSceneManager names the terminal instance "terminal"; its colliders may be on children.
        /// </summary>
        private void CheckTerminal(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (t.name == "terminal" && car.CarState == CarState.Ingame)
                {
                    car.PlaySuccessAni();
                    return;
                }
            }
        }
    }
}
