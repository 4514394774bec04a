/*
 * Sends a train across the screen on a random timer and resets it once it passes a bound. Awake
 * stores the train's starting local position and draws the first interval. Update counts toward a
 * start only while the train is idle; it drives the rigidbody at speedVec2 while moving and holds
 * it still otherwise. InitTrain hides the train, returns it to the start and zeroes the timer, so
 * each wait counts from the end of the previous run.
 */
using System.Collections;
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 2.0协议 新增火车来回移动控制
    /// </summary>
    public class TrainCtrl : MonoBehaviour
    {
        public float maxTime;                     //出场最大间隔时间
        public float minTime;                     //出场最小间隔时间
        public Ef_FadeInOut promptSprite;          //警告提示动画
        public GameObject trainObj;                //火车对象      
        public Vector2 speedVec2;     //移动方向
        private Vector3 trainPosition;
        public Rigidbody2D rigidBody;

        private bool isMove;
        //内部参数
        private float cdTime;                      //CD时间
        private float timing;                      //计时

        void Awake()
        {
             trainPosition= trainObj.transform.localPosition;
             cdTime = Random.Range(minTime, maxTime);   
        }
        void Update()
        {
            //累加计时
            timing += Time.deltaTime;

            //计时大于CD时间 
            if (timing >= cdTime && !isMove) {
                // If the game is not running, StartRun leaves the train hidden, but the timer
                // still resets and a new interval is drawn.
                StartRun();
                //清零计时器
                timing = 0.0f;
                OnSetCdTime();
            }
            if (isMove)
            {
                //开始移动
                rigidBody.velocity = speedVec2;
                ResetTrain();
            }
            else
            {
                rigidBody.velocity =Vector2.zero;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitTrain()
        {
                timing = 0;
                isMove = false;
                trainObj.transform.localPosition = trainPosition;
                trainObj.gameObject.SetActive(false);
                StopCoroutine("HideSprite");
        }
        /// <summary>
        /// 还原位置
        /// </summary>
        void ResetTrain()
        {
            //横着
            if (Mathf.Abs(speedVec2.x) > 50.0f)
            {
                if (Mathf.Abs(trainObj.transform.localPosition.x)>=950.0f)
                {
                    InitTrain();
                }
            }
            else if (Mathf.Abs(speedVec2.y) > 50.0f)
            {
                //竖着
               if (Mathf.Abs(trainObj.transform.localPosition.y) >= 1250.0f)
                {
                    InitTrain();
                }
            }
        }
        /// <summary>
        /// 开始同行
        /// </summary>
        public void StartRun()
        {
            if (GameMainCtrl.instance.IsGame)
            {
                trainObj.gameObject.SetActive(true);
                trainObj.transform.localPosition = trainPosition;
                isMove = true;
                //显示提示，稍后隐藏
                promptSprite.gameObject.SetActive(true);
                promptSprite.FadeInOut(1.0f,0.0f,0.35f,-1);

                // HideSprite turns the warning off after 1.4 s, and stopping it first keeps only
                // one hide pending.
                StopCoroutine("HideSprite");
                StartCoroutine("HideSprite");
            }
            else
            {
                trainObj.gameObject.SetActive(false);
                StopCoroutine("HideSprite");
            }

          }
        void OnSetCdTime()
        {
            cdTime = Random.Range(minTime, maxTime);
        }
        IEnumerator HideSprite()
        {
            yield return new WaitForSeconds(1.4f);
            promptSprite.gameObject.SetActive(false);
        }
    }

}
