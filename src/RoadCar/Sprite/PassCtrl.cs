/*
 * Detects cars leaving the pass zone while the game runs and rewards them with sound, optional
 * vibration, particles and a flash fade. The car's price is added to the road's score through
 * RoadCtrl.AddPoint. The price also appears as floating "+N" text, which tweens downward and hides
 * itself when done. Start hides that text and stores its starting position for reuse.
 */
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 通过检测器
    /// </summary>
    public class PassCtrl : MonoBehaviour
    {
        public Ef_FadeInOut efFadeInOut;
        public RoadCtrl roadCtrl;
        public tk2dTextMesh moneyAdd;
        public ParticleCtrl particleCtrl;

        private Vector3 moneyTextPosition=Vector3.zero;

        void Start()
        {
            moneyAdd.gameObject.SetActive(false);
            // Saved so that every MoveMoney starts from the same spot, even if an earlier tween
            // was cut off.
            moneyTextPosition = moneyAdd.transform.position;
        }

       void OnTriggerExit2D(Collider2D other)
        {

            if (other.gameObject.name.Contains("CarModel"))
            {
                if (GameMainCtrl.instance.IsGame)
                {
                    SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().passSound, false);
                    if (PrefsData.IsShake)
                    {
                        SDK.Scripts.App.GameSDK.GamePlat.DoAction(SDK.Scripts.Plat.platActionID.actionShockPhone, string.Empty);
                    }
                    particleCtrl.PlayParticle();
                    efFadeInOut.gameObject.SetActive(true);
                    efFadeInOut.FadeInAutoOut(0.0f, 1.0f, 0.35f);

                    CarCtrl carCtrl = other.gameObject.GetComponent<CarCtrl>();
                    if (carCtrl!=null)
                    {
                        roadCtrl.AddPoint(carCtrl.CarPrice);
                        MoveMoney(carCtrl.CarPrice);
                    }
                }
            }

           
            
        }
        /// <summary>
        /// 飘动文字
        /// </summary>
        /// <param name="money"></param>
        void MoveMoney(int money)
        {
            
                moneyAdd.transform.position = moneyTextPosition;
                moneyAdd.text = "+" + money.ToString();
                moneyAdd.gameObject.SetActive(true);
                // Moves the text 50 units down over 0.75 s, then iTween calls CompleteCtrl on this
                // object to hide it. A price of 120 shows "+120".
                iTween.MoveTo(moneyAdd.gameObject, iTween.Hash("position", new Vector3(moneyAdd.transform.position.x, moneyAdd.transform.position.y - 50f, moneyAdd.transform.position.z), "time", 0.75f, "easetype", "easeOutElastic", "oncomplete", "CompleteCtrl", "oncompletetarget", this.gameObject));
           
        }
        void CompleteCtrl()
        {
            moneyAdd.gameObject.SetActive(false);
        }
    }
}
