/*
 * Ends the round when a car hits the train. The car loses its particles and gets heavy drag and
 * free rotation. During play, the crash feedback and slowdown run, and the continue panel opens
 * after two seconds.
 */
using System.Collections;
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 火车碰撞
    /// </summary>
    public class TrainCollider : MonoBehaviour
    {
        void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.name.Contains("CarModel")){
                //增加汽车的阻力
                CarCtrl carCtrl=other.gameObject.GetComponent<CarCtrl>();
                if (carCtrl != null)
                {
                    carCtrl.particleParent.SetActive(false);
                    // Drag 40 and angular drag 90 make the knocked car come to rest quickly
                    // instead of sliding away.
                    carCtrl.rigidBody.drag = 40.0f;
                    carCtrl.rigidBody.angularDrag = 90.0f;
                    carCtrl.rigidBody.constraints = RigidbodyConstraints2D.None;
                }

                if (GameMainCtrl.instance.IsGame)
                {
                    if (PrefsData.IsShake)
                    {
                        SDK.Scripts.App.GameSDK.GamePlat.DoAction(SDK.Scripts.Plat.platActionID.actionShockPhone, string.Empty);
                    }
                    SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().carShakeSound,false);
                    GameMainCtrl.instance.ShowDownSpeed();
                    StopCoroutine("OpenFailPanel");
                    StartCoroutine("OpenFailPanel");
                }
                // The flag is cleared after the check, so later hits on other cars still get drag
                // but no second feedback or panel.
                GameMainCtrl.instance.IsGame = false;
            }

        }
        IEnumerator OpenFailPanel()
        {
            yield return new WaitForSeconds(2.0f);
            GameMainCtrl.instance.OpenContinuePanel();
        }
    }
}
