/*
 * Drives one pooled car in the road game. OnInit configures it from a RoadCarModel: sprite, both
 * colliders, exhaust particle and a velocity for its lane, which Update writes into the
 * Rigidbody2D every frame. StopMove toggles the car between stopped and moving, but only while a
 * game is running. On a contact with another car, each car calls ControlOtherCarStyle on the
 * other. In the same lane this slows the other car and adds drag so cars queue; across lanes it
 * ends the game and opens the continue panel two seconds later. RecycCar resets the car's state
 * and runs at the start of OnInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RoadCar.Sprite;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;

namespace RoadCar.Sprite
{
    public class CarCtrl : MonoBehaviour
    {
        public tk2dSprite carSprite;
        public BoxCollider2D collderCtr;
        public BoxCollider clickCollider;
        public Rigidbody2D rigidBody;
        public GameObject particleParent;
        public GameObject[] particles;
        public tk2dSpriteCollectionData[] carSprites;

        /// <summary>
        /// Velocity applied each frame while isMove is true. It stays zero until ResetSpeedVec, a
        /// collision or OnShotDownCarSpeed sets it.
        /// </summary>
        private Vector2 speedVec2 = Vector2.zero;
        /// <summary>
        /// Lane direction as used by ResetSpeedVec: 0 moves up (+y), 1 left (-x), 2 right (+x), 3
        /// down (-y).
        /// </summary>
        private int roadIndex;
        private bool isMove = true;
        private RoadCarModel _roadCarModel;
        public int RoadIndex { get { return roadIndex; } }
        /// <summary>
        /// Base lane speed. 230 is the default that RecycCar restores; OnInit replaces it with
        /// paramSpeed.
        /// </summary>
        private int _speedNum = 230;

        /// <summary>
        /// Returns the model's carvalue, or 1 when no model is attached (before OnInit or after
        /// RecycCar).
        /// </summary>
        public int CarPrice
        {
            get
            {
                if (_roadCarModel != null)
                {
                    return _roadCarModel.carvalue;
                }
                return 1;
            }
        }

        /// <summary>
        /// Stopping hides the particles and zeroes the velocity. Restarting rebuilds the velocity
        /// at full base speed and clears drag, so any slowdown from a same-lane contact is dropped.
        /// </summary>
        public void StopMove()
        {
            if(GameMainCtrl.instance.IsGame)
            {
                if (isMove)
                {
                    particleParent.SetActive(false);
                    speedVec2 = Vector2.zero;
                    isMove = false;
                }
                else
                {
                    ResetSpeedVec();
                    particleParent.SetActive(true);
                    rigidBody.drag  =0;
                    isMove = true;
                }
            }
        }

        /// <summary>
        /// Turns the lane into a velocity at full base speed; for example, with _speedNum 230, lane
        /// 1 gives (-230, 0). A lane outside 0..3 leaves speedVec2 unchanged.
        /// </summary>
        private void ResetSpeedVec()
        {
            if (roadIndex == 0)
            {
                speedVec2 = new Vector2(0, _speedNum);
            }
            else if (roadIndex == 1)
            {
                speedVec2 = new Vector2(-_speedNum, 0);
            }
            else if (roadIndex == 2)
            {
                speedVec2 = new Vector2(_speedNum, 0);
            }
            else if (roadIndex == 3)
            {
                speedVec2 = new Vector2(0, -_speedNum);
            }
        }

        public void OnInit(RoadCarModel roadCarModel,int roadNum,int paramSpeed)
        {
            // RecycCar runs first so drag, speed and model left over from the previous use are
            // cleared before the new values are set.
            RecycCar();
            _speedNum = paramSpeed;
            _roadCarModel = roadCarModel;
             roadIndex = roadNum;
            // Moves the exhaust down as the collider gets taller: with collidery "150" the y is -7
            // - (150-130)/2 = -17, and with "130" it stays at -7.
            particleParent.transform.localPosition = new Vector3(0, -7 - (float.Parse(roadCarModel.collidery) - 130)/2, 0); ;
            ResetSpeedVec();
            OnParticleCtrol(roadCarModel.style);
            // Ids up to 65 come from the first sprite collection and later ids from the second.
            // The sprite name is "car_" followed by the id.
            if(roadCarModel.id <= 65)
            {
                carSprite.Collection = carSprites[0];
            }
            else
            {
                carSprite.Collection = carSprites[1];
            }
            carSprite.SetSprite("car_" + roadCarModel.id);
            // The physics box and the tap box get the same offset and size from the model, so the
            // tap area matches the body; the tap box has zero depth. float.Parse throws on text
            // that is not a number.
            collderCtr.offset = new Vector2(float.Parse(roadCarModel.offectx), float.Parse(roadCarModel.offecty));
            collderCtr.size = new Vector2(float.Parse(roadCarModel.colliderx), float.Parse(roadCarModel.collidery));

            clickCollider.center = new Vector3(float.Parse(roadCarModel.offectx), float.Parse(roadCarModel.offecty),0);
            clickCollider.size = new Vector3(float.Parse(roadCarModel.colliderx), float.Parse(roadCarModel.collidery),0);
        }

        private void OnParticleCtrol(int style)
        {
            particleParent.SetActive(true);
            // Enables only the particle whose index equals style. A style outside the array leaves
            // every particle hidden while the parent stays active.
            for(int a = 0;a < particles.Length;a++)
            {
                if(a == style)
                {
                    particles[a].SetActive(true);
                }
                else
                {
                    particles[a].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Velocity is reassigned every frame rather than set once, so the car goes back to
        /// speedVec2 after any physics contact changes it; a stopped car is pinned at zero.
        /// </summary>
        private void Update()
        {
            if (isMove)
            {
                rigidBody.velocity = speedVec2;
            }
            else
            {
                rigidBody.velocity = Vector2.zero;
            }
        }


        /// <summary>
        /// Only objects whose name contains "CarModel" count. This car passes its lane, mass and y
        /// position, and the other car decides the outcome; both cars in a contact run this, each
        /// acting on the other.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.name.Contains("CarModel"))
            {
                CarCtrl car = other.gameObject.GetComponent<CarCtrl>();
                if (car != null)
                {
                    car.ControlOtherCarStyle(roadIndex,_roadCarModel.mass,transform.localPosition.y);
                }
            }
        }

        /// <summary>
        /// When two same-lane cars separate, the other car's drag is cleared. Its reduced speedVec2
        /// from the contact stays until StopMove or OnInit resets it.
        /// </summary>
        private void OnCollisionExit2D(Collision2D other)
        {
            if (other.gameObject.name.Contains("CarModel"))
            {
                CarCtrl car = other.gameObject.GetComponent<CarCtrl>();
                if (car != null && roadIndex == car.RoadIndex)
                {
                    car.ClearRigidDrag();
                }
            }
        }

        public void ClearRigidDrag() {
            rigidBody.drag = 0;
        }

        /// <summary>
        /// Defaults for reuse: isMove is true but the velocity is zero and the particles are off
        /// until OnInit sets a lane. Drag and angular drag are cleared because a crash raises them.
        /// </summary>
        public void RecycCar()
        {
            particleParent.SetActive(false);
            rigidBody.drag = 0;
            rigidBody.angularDrag = 0;
            speedVec2 = Vector2.zero;
            isMove = true;
            roadIndex = 0;
            _speedNum = 230; 
            _roadCarModel = null;
        }


        /// <summary>
        /// The three parameters describe the car that touched this one: its lane, its mass and its
        /// y position.
        /// </summary>
        public void ControlOtherCarStyle(int paramRoadIndex,int paramMass,float otherPositionY)
        {
            // In the same lane, this car drops 15 below base speed, so 230 becomes 215 in its lane
            // direction, and it gets drag: 70 for equal masses, otherwise 35 or 200.
            if(paramRoadIndex == roadIndex)
            {
                if (roadIndex == 0)
                {
                    speedVec2 = new Vector2(0, _speedNum - 15);
                }
                else if (roadIndex == 1)
                {
                    speedVec2 = new Vector2(-_speedNum + 15, 0);
                }
                else if(roadIndex == 2)
                {
                    speedVec2 = new Vector2(_speedNum - 15, 0);
                }
                else if(roadIndex == 3)
                {
                    speedVec2 = new Vector2(0, -_speedNum + 15);
                }
                // Rotation is frozen so queued cars do not spin; the cross-lane branch unfreezes
                // it.
                rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
                if (_roadCarModel.mass == paramMass)
                {
                    rigidBody.drag = 70;
                }
                else if(otherPositionY < transform.localPosition.y)
                {
                    if(paramMass > _roadCarModel.mass)
                    {
                        rigidBody.drag = 35;
                    }
                    else
                    {
                        rigidBody.drag = 200;
                    }
                }
                else
                {
                    if (paramMass < _roadCarModel.mass)
                    {
                        rigidBody.drag = 35;
                    }
                    else
                    {
                        rigidBody.drag = 200;
                    }
                }
            }

            else
            {
                // The crash effects run only while IsGame is true: vibration if enabled, sound,
                // slowing the road's current car, screen flash and the delayed continue panel.
                // IsGame is then cleared, so the second car's call in the same contact skips them;
                // the physics changes below run on both calls.
                if (GameMainCtrl.instance.IsGame)
                {
                    if (PrefsData.IsShake) {
                        SDK.Scripts.App.GameSDK.GamePlat.DoAction(platActionID.actionShockPhone, string.Empty);
                    }
                    SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().carShakeSound, false);
                    GameMainCtrl.instance.ShowDownSpeed();
                    GameMainCtrl.instance.ShakeEfInOut();
                    StopCoroutine("OpenFailPanel");
                    // Stopping the coroutine by name before restarting it keeps only one pending
                    // panel open.
                    StartCoroutine("OpenFailPanel");
                }
                GameMainCtrl.instance.IsGame = false;
                particleParent.SetActive(false);
                // High drag and angular drag, with rotation unlocked, let the crashed car spin and
                // slide to a halt.
                rigidBody.drag = 40;
                rigidBody.angularDrag = 90;
                rigidBody.constraints = RigidbodyConstraints2D.None;
            }
        }

        /// <summary>
        /// The two-second wait lets the crash effects play before GameMainCtrl shows the continue
        /// panel.
        /// </summary>
        IEnumerator OpenFailPanel()
        {
            yield return new WaitForSeconds(2f);
            GameMainCtrl.instance.OpenContinuePanel();
        }

        /// <summary>
        /// Sets a fixed slow speed of 65 in the lane direction, whatever _speedNum is. A later
        /// StopMove restart returns the car to full speed.
        /// </summary>
        public void OnShotDownCarSpeed() {
            if (roadIndex == 0)
            {
                speedVec2 = new Vector2(0, 65);
            }
            else if (roadIndex == 1)
            {
                speedVec2 = new Vector2(-65, 0);
            }
            else if (roadIndex == 2)
            {
                speedVec2 = new Vector2(65, 0);
            }
            else if (roadIndex == 3)
            {
                speedVec2 = new Vector2(0, -65);
            }
        }
    }
}
