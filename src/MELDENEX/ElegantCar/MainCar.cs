/*
 * Moves the player car while it is in the Ingame state. Update turns the start and end of a touch
 * into turn requests and advances rotation and the two axis speeds. FixedUpdate moves the
 * transform by those speeds. A press starts a turn onto x and a release starts a turn back onto z;
 * each runs until yaw and both speeds reach their end values. Ground leave and enter calls freeze
 * and resume the speed change while airborne, and StartGame, PauseGame, Revive, ResetCar and
 * PlaySuccessAni switch state, physics and pose around a run.
 */
using UnityEngine;
using G_Engine;
using DG.Tweening;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Wait stops both input handling and movement; only Ingame lets Update and FixedUpdate act.
    /// </summary>
    public enum CarState
    {
        Wait,
        Ingame,
    }

    /// <summary>
    /// The car always moves along world z or world x; holding a touch steers toward 90 degrees yaw,
    /// releasing steers back to 0, and drift is an exchange of speed between the two axes over
    /// driftTime seconds.
    /// </summary>
    public class MainCar : MonoBehaviour
    {
        public ParticleSystem mTurnEffects;

        public GameObject trail;
        public CameraFlow mCamera;
        public CarState carState;
        /// <summary>
        /// Tracks whether a touch was down last frame, so DoInput reacts once to a press or release
        /// instead of every frame a finger is held.
        /// </summary>
        private bool hasPress = false;
        public float speed;
        public Rigidbody rigidbody;
        /// <summary>
        /// In this class only speedZ.z and speedX.x are ever written, so each vector carries a
        /// single axis of motion.
        /// </summary>
        public Vector3 speedZ;
        public Vector3 speedX;
        /// <summary>
        /// turnRight and turnLeft drive the speed exchange and clear themselves when it is done,
        /// while the Angles flags drive rotation and stay set until the next press or release.
        /// </summary>
        private bool turnRight;
        private bool turnLeft;
        private bool turnRightAngles = false;
        private bool turnLeftAngles = false;
        private float zStaticPos;
        private float xStaticPos;
        public float rotateSpeed = 5;
        private GameObject mCar;
        public Transform parent;
        private Vector3 diePos;

        /// <summary>
        /// Fraction of driftSpeed below which the fading axis snaps to zero; with a driftSpeed of
        /// 15 the floor is 0.75.
        /// </summary>
        private const float driftPercentage = 0.05f;

        private Quaternion targetAngles;

        void Start()
        {
            BuildGame();
            zStaticPos = 12;
            xStaticPos = transform.position.x;
        }

        /// <summary>
        /// Movement uses Translate on the transform rather than rigidbody velocity, so speedZ and
        /// speedX are applied in world space each physics step.
        /// </summary>
        void FixedUpdate()
        {
            if (carState == CarState.Ingame)
            {
                transform.Translate(speedZ * Time.deltaTime, Space.World);
                transform.Translate(speedX * Time.deltaTime, Space.World);
            }
        }

        void Update()
        {

            if (carState == CarState.Ingame)
            {
                DoInput();
            }
        }

        void DoInput()
        {
            float carSpeed = Cars.GetSpeed(PlayerInfoManager.Instance.playerInfo.currentCar);
            float driftSpeed = Cars.GetDriftSpeed(PlayerInfoManager.Instance.playerInfo.currentCar);

            float driftTime = Cars.GetDriftTime(PlayerInfoManager.Instance.playerInfo.currentCar);

            // On a new touch the speed exchange toward x starts only if the car is grounded, but
            // the rotation flag is set even in the air. An airborne car therefore turns its body
            // without changing course until ShowActionEnterGround resumes the exchange.
            if (hasPress == false && Input.touchCount > 0)
            {
                hasPress = true;
                if (mTurnEffects.isPlaying == false && rigidbody.GetComponent<CarCollision>().isInAir == false)
                    mTurnEffects.Play();
                if (rigidbody.GetComponent<CarCollision>().isInAir == false)
                {
                    turnRight = true;
                    turnLeft = false;
                    // Forward speed drops to driftSpeed only from full speed along z; a press
                    // during an unfinished drift keeps whatever z speed is left.
                    if (speedZ.z == carSpeed)
                    {
                        speedZ.z = driftSpeed;
                    }
                    AudioManager.Instance.PlayAudio2D(Audios.TurnType, Audios.Turn, false);

                }
                turnRightAngles = true;
                turnLeftAngles = false;
            }
            else if (hasPress == true && Input.touchCount <= 0)
            {
                hasPress = false;
                if (mTurnEffects.isPlaying == false && rigidbody.GetComponent<CarCollision>().isInAir == false)
                    mTurnEffects.Play();
                if (rigidbody.GetComponent<CarCollision>().isInAir == false)
                {

                    turnLeft = true;
                    turnRight = false;
                    if (speedX.x == carSpeed)
                    {
                        speedX.x = driftSpeed;
                    }
                    AudioManager.Instance.PlayAudio2D(Audios.TurnType, Audios.Turn, false);
                }
                turnRightAngles = false;
                turnLeftAngles = true;
            }

            if (turnRightAngles == true)
            {

                targetAngles = Quaternion.Euler(0, 90, transform.localRotation.eulerAngles.z);
                // With t = rotateSpeed * deltaTime, Slerp closes a fixed share of the remaining
                // angle each frame: 5 * 0.02 = 0.1, a tenth. The snap below 1 degree ends this
                // otherwise endless approach, and the target keeps the current roll.
                transform.rotation = Quaternion.Slerp(transform.rotation, targetAngles, rotateSpeed * Time.deltaTime);

                if (Quaternion.Angle(targetAngles, transform.rotation) < 1)
                {
                    transform.rotation = targetAngles;
                }
            }
            else if (turnLeftAngles == true)
            {
                targetAngles = Quaternion.Euler(0, 0, transform.localRotation.eulerAngles.z);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetAngles, rotateSpeed * Time.deltaTime);

                if (Quaternion.Angle(targetAngles, transform.rotation) < 1)
                {
                    transform.rotation = targetAngles;
                }
            }

            if (turnRight == true)
            {
                // The growing axis gains carSpeed * 1.2 / driftTime per second. With carSpeed 20,
                // driftTime 0.5 and 0.02 s frames, that is 0.96 per frame, reaching 20 after about
                // 21 frames, where it is clamped to exactly carSpeed.
                if (speedX.x + Time.deltaTime * carSpeed *(1 / driftTime )*1.2f < carSpeed)
                {
                    speedX.x = speedX.x + Time.deltaTime * carSpeed * 1.2f / driftTime;
                }
                else
                {
                    speedX.x = carSpeed;
                    zStaticPos = transform.position.z;
                }

                // The fading axis loses 95 percent of driftSpeed over driftTime and is set to 0
                // once another step would not stay above the floor. With driftSpeed 15, driftTime
                // 0.5 and 0.02 s frames, it drops 0.57 per frame and reaches 0 on the 25th frame.
                if (speedZ.z - Time.deltaTime * (driftSpeed - driftSpeed * driftPercentage) /
                driftTime > driftSpeed * driftPercentage)
                {
                    speedZ.z = speedZ.z - Time.deltaTime * (driftSpeed - driftSpeed * driftPercentage) / driftTime;
                }
                else
                {
                    speedZ.z = 0;
                }

                // The turn flag clears only when yaw and both speeds sit at their exact end
                // values; until then the exchange keeps running every frame.
                if (transform.localRotation.eulerAngles.y == 90f && speedX.x == carSpeed &&
                    speedZ.z == 0)
                {
                    turnRight = false;
                }
            }
            else if (turnLeft == true)
            {
                if (speedZ.z + Time.deltaTime * carSpeed * (1/driftTime)*1.2f < carSpeed)
                {
                    speedZ.z = speedZ.z + Time.deltaTime * carSpeed * 1 / driftTime * 1.2f;
                }
                else
                {
                    speedZ.z = carSpeed;
                    xStaticPos = transform.position.x;
                }

                if (speedX.x - Time.deltaTime * (driftSpeed - driftSpeed * driftPercentage) /
                driftTime > driftSpeed * driftPercentage)
                {
                    speedX.x = speedX.x - Time.deltaTime * (driftSpeed - driftSpeed * driftPercentage) / driftTime;
                }
                else
                {
                    speedX.x = 0;
                }
                if (transform.localRotation.eulerAngles.y == 0f && speedX.x == 0 &&
                    speedZ.z == carSpeed)
                {
                    turnLeft = false;
                }
            }
        }

        /// <summary>
        /// Returns the car to its starting pose at local (0, 0, 12) facing z, with full z speed, a
        /// kinematic body, a reset camera and every turn flag cleared. It leaves carState and
        /// hasPress unchanged.
        /// </summary>
        public void ResetCar()
        {
            turnRight = false;
            turnLeft = false;
            turnRightAngles = false;
            turnLeftAngles = false;
            rigidbody.transform.localPosition = Vector3.zero;
            rigidbody.transform.localRotation = Quaternion.Euler(0, 0, 0);
            rigidbody.isKinematic = true;
            speedZ.z = Cars.GetSpeed(PlayerInfoManager.Instance.playerInfo.currentCar);
            speedX.x = 0;
            zStaticPos = 12;
            xStaticPos = 0;
            diePos = Vector3.zero;
            transform.localPosition = new Vector3(0, 0, 12);
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            mCamera.Reset();
        }

        /// <summary>
        /// Replaces the car model with one for the player's current car, destroying any previous
        /// model. It adds a trail at each direct child whose name contains "03" or "04", then puts
        /// the speeds and pose back to their start values.
        /// </summary>
        public void BuildGame()
        {
            if (mCar != null)
            {
                Destroy(mCar);
                mCar = null;
            }
            mCar = CarsManager.Instance.CreateCar(PlayerInfoManager.Instance.playerInfo.currentCar);
            mCar.transform.SetParent(parent, false);
            foreach (Transform item in mCar.transform)
            {
                if (item.name.Contains("03") || item.name.Contains("04"))
                {
                    GameObject trailObj = GameObject.Instantiate(trail);
                    trailObj.transform.SetParent(mCar.transform, false);
                    trailObj.transform.localPosition = item.localPosition;
                }
            }
            speedZ.z = Cars.GetSpeed(PlayerInfoManager.Instance.playerInfo.currentCar);
            speedX.x = 0;
            transform.localPosition = new Vector3(0, 0, 12);
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            zStaticPos = 12;
            xStaticPos = transform.position.x;
        }



        public void SetDiePos(Vector3 pos)
        {
            // The revive point lies 6 units further along z than where the car died; dying at z
            // 100 revives at z 106.
            pos.z = pos.z + 6;
            diePos = pos;
        }
        public void StartGame()
        {
            // The frame rate is estimated from the previous frame alone. Below 30 fps (deltaTime
            // above about 0.033 s), shadows are turned off and set to low resolution, and the
            // change runs only while shadows are still on.
            float fps = 1 / Time.deltaTime;

            if (fps < 30)
            {
                if (QualitySettings.shadows != UnityEngine.ShadowQuality.Disable)
                {
                    QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
                    QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Low;
                    Debug.LogError("no shadows:" + fps);
                }

            }
            rigidbody.isKinematic = false;
            carState = CarState.Ingame;
            hasPress = false;
            
            AudioManager.Instance.PlayAudio2D(Audios.BGMType, Audios.Running, true);
        }

        public CarState CarState
        {
            get
            {
                return carState;
            }
        }

        public void PauseGame()
        {
            carState = CarState.Wait;
            rigidbody.isKinematic = true;
            AudioManager.Instance.StopAudio(Audios.BGMType);
        }

        /// <summary>
        /// Puts the car back at diePos facing z at full z speed and zeroes the child collider's
        /// local pose. It leaves carState and the kinematic flag as PauseGame set them.
        /// </summary>
        public void Revive()
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            GetComponentInChildren<CarCollision>().transform.localPosition = Vector3.zero;
            GetComponentInChildren<CarCollision>().transform.localRotation = Quaternion.Euler(0, 0, 0);
            turnRight = false;
            turnLeft = false;
            turnRightAngles = false;
            turnLeftAngles = false;
            hasPress = false;
            speedZ.z = Cars.GetSpeed(PlayerInfoManager.Instance.playerInfo.currentCar);
            speedX.x = 0;
            transform.localPosition = diePos;
            xStaticPos = diePos.x;
            zStaticPos = diePos.z;

            Debug.Log("revivePos:" + transform.localPosition);
        }

        public void PlaySuccessAni()
        {
            PauseGame();
            mCamera.SuccessCamera();
            float angle;
            // An even section count ends with an exit along x at yaw -90, an odd count along z at
            // yaw -180. Both slide 10 units over 0.5 s, and the success UI follows when the
            // rotation tween completes.
            if (LevelManager.Instance.currentSelectedConfig.section.Count % 2 == 0)
            {
                angle = -90;
                transform.DOMoveX(transform.position.x + 10, 0.5f);
            }
            else
            {
                angle = -180;
                transform.DOMoveZ(transform.position.z + 10, 0.5f);
            }
            transform.DORotate(new Vector3(0, angle, 0), 0.5f).onComplete = () =>
            {
                Game.Instance.ShowSuccessUI();
            };
        }

        /// <summary>
        /// While airborne the speed exchange stops at its current values; the rotation flags are
        /// left as they are.
        /// </summary>
        public void ShowActionLeftGround()
        {
            turnLeft = false;
            turnRight = false;
        }

        public void ShowActionEnterGround()
        {
            // Landing while already settled on one axis does nothing. Otherwise the exchange
            // resumes in the direction that matches whether a touch is held, and the effect and
            // sound play again.
            if ((transform.localRotation.eulerAngles.y == 0f && speedX.x == 0) ||(transform.localRotation.eulerAngles.y == 90f && speedZ.z == 0))
            {
                
            }
            else
            {
                if (hasPress == false)
                {
                    turnLeft = true;
                }
                if (hasPress == true)
                {
                    turnRight = true;
                }
                mTurnEffects.Stop();
                mTurnEffects.Play();
                AudioManager.Instance.PlayAudio2D(Audios.TurnType, Audios.Turn, false);
            }
        }
    }
}
