/*
 * Plays a lift-and-wobble animation with DOTween each time the object is enabled. OnEnable raises
 * local Y to 125 over 0.2 seconds, then starts a yoyo rotation toward endValue and a coroutine
 * that repeats it. OnDisable restores the world position recorded in Start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class ShakeBox : MonoBehaviour
    {

        public Vector3 endValue;
        public float duration;
        /// <summary>
        /// Seconds counted by RotateCoroutine; zeroed on enable and again once it reaches 10.
        /// </summary>
        private int time;
        Vector3 oriPos;
        // Use this for initialization
        void Start()
        {
            oriPos = transform.position;
        }

        private void OnEnable()
        {
            time = 0;
            transform.DOLocalMoveY(125, 0.2f).onComplete = delegate 
            {
                transform.DORotate(endValue, duration, RotateMode.Fast).SetLoops(4, LoopType.Yoyo);
                StartCoroutine("RotateCoroutine");
            };                   
        }

        private void OnDisable()
        {
            transform.position = oriPos;
        }

        /// <summary>
        /// Each run waits 2 seconds, repeats the rotation, adds 2 to time and restarts itself. Runs
        /// at 2, 4, 6, 8 and 10 give five repeats after the first rotation in OnEnable.
        /// </summary>
        IEnumerator RotateCoroutine()
        {
            yield return new WaitForSeconds(2);
            transform.DORotate(endValue, duration, RotateMode.Fast).SetLoops(4, LoopType.Yoyo);
            time += 2;
            if (time >= 10)
            {
                time = 0;
            }
            else
            {
                StartCoroutine("RotateCoroutine");
            }
        }

        private void Update()
        {

        }
    }
}
