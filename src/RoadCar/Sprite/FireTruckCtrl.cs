/*
 * Turns a fire-truck object by a fixed 0.85 degrees per frame while the game runs, and ends the
 * round when a car hits it. A hit during play gives vibration and sound, slows play, and opens the
 * continue panel two seconds later. The game flag is then cleared, so later hits skip the feedback
 * but still free the car's rotation.
 */
using System.Collections;
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 消防车控制脚本
    /// </summary>
    public class FireTruckCtrl : MonoBehaviour
    {
        public GameObject fireFruckObj;

        void Update()
        {
            if (GameMainCtrl.instance.IsGame)
            {
                //旋转
                fireFruckObj.transform.Rotate(Vector3.forward * 0.85f);
                
            }
           
        }

        /// <summary>
        /// 碰撞
        /// </summary>
        /// <param name="other"></param>
        void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.name.Contains("CarModel"))
            {
               
                if (GameMainCtrl.instance.IsGame)
                {
                    if (PrefsData.IsShake)
                    {
                        SDK.Scripts.App.GameSDK.GamePlat.DoAction(SDK.Scripts.Plat.platActionID.actionShockPhone, string.Empty);
                    }
                    SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().carShakeSound,false);
                    
                    GameMainCtrl.instance.ShowDownSpeed();
                    // Stopping the coroutine by name first leaves at most one pending panel open.
                    StopCoroutine("OpenFailPanel");
                    StartCoroutine("OpenFailPanel");
                }
                GameMainCtrl.instance.IsGame = false;

                //判断是否为汽车身上碰撞器
                CarCtrl carCtrl = other.gameObject.GetComponent<CarCtrl>();
                if (carCtrl!=null)
                {
                    carCtrl.particleParent.SetActive(false);
                    // With its particles off and all constraints released, the car can spin and
                    // drift freely after the crash.
                    carCtrl.rigidBody.constraints = RigidbodyConstraints2D.None;
                }
                
                
            }
        }
        IEnumerator OpenFailPanel()
        {
            yield return new WaitForSeconds(2.0f);
            GameMainCtrl.instance.OpenContinuePanel();
        }
    }
}
