/*
 * Drives timed coin income. ProduceCount adds coins every second, scaled by playerInfo.plusTimes,
 * while the x2 and x5 boosts each run a self-restarting one-second countdown on their saved
 * remaining seconds. plusTimes is the shared multiplier: a boost starting from 1 sets it to 2 or
 * 5, one starting on top of another adds 2 or 5, and an ending boost subtracts the same amount or
 * falls back to 1. For example, starting at 1, x2 gives 2 and then x5 gives 7; when x2 ends it
 * drops to 5, and when x5 ends it returns to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class TimeManager : MonoBehaviour
    {
        private int awakeTime = 0;

        //每个禁止按钮一次加时间
        private const int plusTime = 100;

        //收益X2最大时间
        private const int maxTime = 600;

        private static TimeManager _instance;

        public static TimeManager Instance
        {
            // Found through the GameObject named TimeManager on first use and cached.
            get { return _instance != null ? _instance : (_instance = GameObject.Find("TimeManager").GetComponent<TimeManager>()); }
        }

        //离线时间控制在一定时间内
        private readonly int leaveMaxTime = 900;

        // Use this for initialization
        void Start()
        {
            //这次登录的时间
            this.awakeTime = DateTimeToStamp(DateTime.Now);

            // Coroutines are started by name, and each one starts its own next tick.
            StartCoroutine("ProduceCount");
            // Resumes the saved x2 and x5 countdowns after a restart.
            if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds > 0)
            {
                //插屏广告收益两倍的时间
                StartCoroutine("CountSeconds");
            }
            if (PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds > 0)
            {
                StartCoroutine("CountX5Seconds");
            }
        }

        // Update is called once per frame
        void Update()
        {

        }


        /// <summary>
        /// 增加加币的时间
        /// </summary>
        public void AddPlusProduceTime()
        {
            bool doAgain = false;
            // A new countdown starts only when none was running (time at 0), so two chains never
            // decrement the same counter.
            if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds <= 0)
            {
                doAgain = true;
            }
            // At or below 500 seconds plusTime is added; above that the time is set straight to
            // maxTime. So 450 becomes 550, while 550 becomes 600 rather than 650.
            if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds <= 500)
            {
                PlayerInfoManager.Instance.IncreaseLeftPlusSeconds(plusTime);
            }
            else
            {
                PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds = maxTime;
            }

            if (doAgain)
            {
                if (PlayerInfoManager.Instance.playerInfo.plusTimes == 1)
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes = 2;
                }
                else
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes += 2;
                }

                //插屏广告收益两倍的时间
                StartCoroutine("CountSeconds");
            }

            G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnShowCountLabelEventName);
        }

        /// <summary>
        /// 增加加X5收益时间，1分钟一次
        /// </summary>
        public void AddX5ProduceTime()
        {
            bool doAgain = false;
            if (PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds <= 0)
            {
                doAgain = true;
            }
            // The x5 time grows by 60 seconds per call with no cap.
            PlayerInfoManager.Instance.IncreaseLeftX5Seconds(60);

            if (doAgain)
            {
                if (PlayerInfoManager.Instance.playerInfo.plusTimes == 1)
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes = 5;
                }
                else
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes += 5;
                }

                StartCoroutine("CountX5Seconds");
            }
            G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnShowCountLabelEventName);
        }

        /// <summary>
        /// 计时，时间到后关闭特效，同时倍数减去相应的数值
        /// </summary>
        /// <returns></returns>
        IEnumerator CountSeconds()
        {
            yield return new WaitForSeconds(1f);

            //等待时间大于0秒下面的时间继续减减，直到减到0
            if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds > 0)
            {
                PlayerInfoManager.Instance.DecreaseLeftPlusSeconds();
            }
            // The boost ends on the tick that reaches 0, so no second countdown can start in a
            // last second that still counts its multiplier.
            if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds > 0)
            {
                StartCoroutine("CountSeconds");
            }
            else
            {
                if (PlayerInfoManager.Instance.playerInfo.plusTimes > 2)
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes -= 2;
                }
                else
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes = 1;
                }

            }
        }

        /// <summary>
        /// 计时快倍计时
        /// </summary>
        /// <returns></returns>
        IEnumerator CountX5Seconds()
        {
            yield return new WaitForSeconds(1f);

            if (PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds > 0)
            {
                PlayerInfoManager.Instance.DecreaseLeftX5Seconds();
            }
            if (PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds > 0)
            {
                StartCoroutine("CountX5Seconds");
            }
            else
            {
                if (PlayerInfoManager.Instance.playerInfo.plusTimes > 5)
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes -= 5;
                }
                else
                {
                    PlayerInfoManager.Instance.playerInfo.plusTimes = 1;
                }

            }
        }

        public DateTime StampToDateTime(string timeStamp)
        {
            DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Appending seven zeros turns seconds into 100 ns ticks, so "60" becomes 600000000
            // ticks, which is 60 seconds after the epoch.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dt.Add(toNow);
        }

        public int DateTimeToStamp(DateTime time)
        {
            // Uses the same epoch as StampToDateTime, so the two convert back and forth at
            // whole-second precision.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (int)(time - startTime).TotalSeconds;
        }

        public int LeaveTotalTime()
        {
            // Needs the awakeTime that Start sets. Offline time above leaveMaxTime is capped, so
            // 2000 seconds away counts as 900.
            int leftTime = this.awakeTime - PlayerInfoManager.Instance.playerInfo.lastLeftTime;
            return leftTime > leaveMaxTime ? leaveMaxTime : leftTime;
        }

        /// <summary>
        /// 计算加币（1秒的加币且实时减少特效时间）
        /// </summary>
        /// <returns></returns>
        IEnumerator ProduceCount()
        {
            yield return new WaitForSeconds(1f);

            AddCoinsByTime();
            StartCoroutine("ProduceCount");
        }

        /// <summary>
        /// 根据倍数增加金币
        /// </summary>
        public void AddCoinsByTime()
        {
            // No coins are produced while parkingList is empty.
            if (PlayerInfoManager.Instance.playerInfo.parkingList.Count > 0)
            {
                PlayerInfoManager.Instance.AddCoins(ScreenDataManager.Instance.ProduceCoinsPerSecond() *
                                                    PlayerInfoManager.Instance.playerInfo.plusTimes);
            }

        }

        public string GetTimeString(int seconds)
        {

            // Formats as mm:ss: 125 seconds gives hour 0, min 2 and sec 5, and returns "02:05".
            float hour = Mathf.FloorToInt(seconds / 3600f);
            float min = Mathf.FloorToInt(seconds / 60f - hour * 60);
            float sec = Mathf.FloorToInt(seconds - min * 60 - hour * 3600);
            return min.ToString("00") + ":" + sec.ToString("00");
        }
    }
}
