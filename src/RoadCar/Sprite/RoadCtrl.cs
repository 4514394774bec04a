/*
 * Holds one road's settings and score and passes commands on to its lane spawners. OnInit copies
 * in the road's data; until then, speed is 230 and spawn chance is 80. Spawners read the settings
 * through the getters on each spawn. AddPoint, called as cars pass, raises the score and grants
 * the same number of coins. Once the target is reached, it stops play, slows all lane cars and
 * shows the win panel two seconds later.
 */
using System.Collections;
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 道路控制脚本
    /// </summary>
    public class RoadCtrl : MonoBehaviour
    {
        public DepatureCtrl[] allDepatures;
        private int _curPoint;     //当前积分
        private int _overPoint;    //过关积分
        private int _levelow;      //2.0协议 新增等级差距
        private int _rateNum;      //2.0协议 新增等级差距比率
        private int _speed=230;    //2.0协议 新增的道路的速度
        private int _randomNoCar=80;   //2.0协议 新增的概率不产生车辆
        //初始化
        public void OnInit(RoadDataModel roadDataModel)
        {
            _rateNum = roadDataModel.ratenum;
            _levelow = roadDataModel.levellow;
            _overPoint = roadDataModel.overpoint;
            _speed = roadDataModel.roadspeed;
            _randomNoCar = roadDataModel.cdrandom;
        }
        /// <summary>
        /// 清空车辆
        /// </summary>
        public void ClearAllCar()
        {
            for (int i = 0; i < allDepatures.Length; i++)
            {
                allDepatures[i].ClearCar();
            }
        }

        public int CurPoint
        {
            get
            {
                return _curPoint;
            }
            set
            {
                _curPoint = value;
            }
        }
        /// <summary>
        /// 1.4协议 设置cd时间为0
        /// </summary>
        public void SetCdTime()
        {
            // Picks one lane at random, and that lane spawns a car on its next Update.
            allDepatures[Random.Range(0,allDepatures.Length)].SetCdTime();
        }
        /// <summary>
        /// 1.0协议 减速
        /// </summary>
        public void ShowDownCurCar()
        {
            for (int i=0;i<allDepatures.Length;i++)
            {
                // Cars are children of their spawner's transform, so each lane's children are
                // walked and any object without a CarCtrl is skipped.
                for (int j=0;j<allDepatures[i].transform.childCount;j++)
                {
                    CarCtrl carCtrl=allDepatures[i].transform.GetChild(j).GetComponent<CarCtrl>();
                    if (carCtrl!=null)
                    {
                        carCtrl.OnShotDownCarSpeed();
                    }
                }
            }
         }
        /// <summary>
        /// 添加积分
        /// </summary>
        public void AddPoint(int paramPoint)
        {
            _curPoint += paramPoint;
            GameMainCtrl.instance.AddProgressValue(_curPoint, paramPoint);
            //1.4协议 加金币
            LocalData.AddPlayerUserCoin(paramPoint);
            // For example, with a target of 500 and a score of 450, a pass worth 80 raises the
            // score to 530, which meets the target and ends the round.
            if (_curPoint>=_overPoint)
            {
                GameMainCtrl.instance.IsGame = false;
                ShowDownCurCar();
                // Restarting the coroutine by name keeps a single pending win panel if AddPoint
                // reaches the target again before it fires.
                StopCoroutine("OnRunRoadCtrl");
                StartCoroutine("OnRunRoadCtrl");
            }
        }

        IEnumerator OnRunRoadCtrl()
        {
            yield return new WaitForSeconds(2.0f);
            GameMainCtrl.instance.OnShowWinPanel(_curPoint);
        }

        public int RandomNoCar
        {
            get
            {
                return _randomNoCar;
            }
          }
        public int OverPoint
        {
            get
            {
                return _overPoint;
            }
        }

        public int RoadSpeed
        {
            get
            {
                return _speed;
            }
        }

        public int RateNum
        {
            get
            {
                return _rateNum;
            }
        }
        public int LevelLow
        {
            get
            {
                return _levelow;
            }
        }

    }
}
