/*
 * Runs a temporary bouncing button. While enabled, it swings along local X and blocks
 * canCountCombineTimes. It hides itself after ten one-second ticks or when clicked, and a click
 * also queues the LuckyPopup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using G_Engine;
using SCREEN.UI;


namespace MELDENEX.ElegantCar
{
    public class MoveSelf : MonoBehaviour
    {
        DG.Tweening.Tweener tween;

        const int showTime = 10;
        Vector3 originPos;
        // Start is called before the first frame update
        void Start()
        {
            originPos = transform.position;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnEnable()
        {
            // Loops forever between the start X and 360 using Yoyo, until the tween is killed.
            tween = transform.DOLocalMoveX(360, 2f).SetLoops(-1, LoopType.Yoyo);
            StartCoroutine(CountTime(showTime));
            ParkingLevelManager.Instance.canCountCombineTimes = false;
        }

        void OnDisable()
        {

            if (tween != null)
            {

                tween.Kill();
            }
            // Restores the world position read in Start, so the next enable starts from the same
            // place.
            transform.position = originPos;
            ParkingLevelManager.Instance.canCountCombineTimes = true;

        }

        /// <summary>
        /// Counts down one second per call; deactivating the object also stops this coroutine, so a
        /// click ends the timer.
        /// </summary>
        IEnumerator CountTime(int leftTime)
        {
            yield return new WaitForSeconds(1);
            leftTime--;
            if (leftTime > 0)
            {
                StartCoroutine(CountTime(leftTime));
            }
            else {
                if(tween!=null)
                {

                    tween.Kill();
                }

                gameObject. SetActive(false);
            }

        }

        public void OnClick()
        {
            if (tween != null)
            {

                tween.Kill();
            }
            gameObject.SetActive(false);
            ScreenManager.Instance.QueuePopup(Screens.LuckyPopup);

        }
    }
}
