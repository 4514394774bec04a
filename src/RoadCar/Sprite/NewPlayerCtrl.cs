/*
 * Controls a tutorial car that moves at a fixed velocity while IsGame is true and its move flag is
 * set. Any collision stops every tutorial car through NewPlayerCenter and shows the first finger
 * hint. OnClickFiger starts the second car and shows the second hint 1.5 s later. Figer2Func hides
 * the hints, removes the blocking collider, restarts this car and opens a panel after 3 s.
 * OnClickNoQue then moves the game to level 1 and reveals the progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RoadCar.Sprite;
using static SDK.Scripts.App.GameSDK;
using FrameWork.Scripts.Module;

namespace RoadCar.Sprite
{
    public class NewPlayerCtrl : MonoBehaviour
    {
        /// <summary>
        /// Upward at 210 by default, and public so each tutorial car can be given its own value.
        /// </summary>
        public Vector2 speedVec2 = new Vector2(0, 210);
        private bool isMove = true;
        public Rigidbody2D rigidBody;
        public NewPlayerCenter playerCenter;
        public GameObject figerObj;
        public GameObject figerObj2;
        public GameObject colliderObj;
        public GameObject openPanel;
        private bool isClick;
        public void SetCarStop(bool move)
        {
            isMove = move;
        }



        /// <summary>
        /// Velocity is written only while IsGame is true. Otherwise the rigidbody keeps whatever
        /// velocity it had.
        /// </summary>
        private void Update()
        {
            if(GameMainCtrl.instance.IsGame)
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
        }

        private void OnClickFiger()
        {
            // isClick is set by a collision and cleared here, so each collision allows one
            // OnClickFiger action.
            if(isClick)
            {
                figerObj.SetActive(false);
                figerObj2.SetActive(false);
                playerCenter.SetCar2Move();
                StartCoroutine("ShowFiger2");
                isClick = false;
            }
        }

        System.Collections.IEnumerator ShowFiger2()
        {
            yield return new WaitForSeconds(1.5f);
            figerObj2.SetActive(true);
        }

        private void Figer2Func()
        {
            figerObj.SetActive(false);
            figerObj2.SetActive(false);
            colliderObj.SetActive(false);
            isMove = true;
            StartCoroutine("OpenShow");
        }

        System.Collections.IEnumerator OpenShow()
        {
            yield return new WaitForSeconds(3);
            openPanel.SetActive(true);
        }

        public void OnClickNoQue()
        {
            // In the tutorial the saved level is 0, so a start event is reported for level 1 and
            // GoNextLevel saves and builds level 1.
            ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(1, GFW_Report.ReportGameStyle.Start, GFW_Report.ReportGameId.RoadGame);
            GameMainCtrl.instance.GoNextLevel();
            GameMainCtrl.instance.progressCtrl.gameObject.SetActive(true);
        }

        /// <summary>
        /// Every collision counts, with no check on what was hit.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D other)
        {
            isClick = true;
            playerCenter.SetCarStop(false);
            figerObj.SetActive(true);
            figerObj2.SetActive(false);
        }
    }
}
