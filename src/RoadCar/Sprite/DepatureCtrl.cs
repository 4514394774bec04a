/*
 * Spawns cars on one road lane on a random timer. Update adds frame time until it reaches cdTime,
 * then rolls whether to spawn, resets the timer and draws a new interval. Each car is taken from
 * the shared pool as a child of this transform, so RoadCtrl reaches a lane's cars through its
 * children and ClearCar can return them. The car type comes from the owned-car string, split on
 * '|' into ids for DataManager.RoadCarDic. The ids and their low/high value lists stay cached
 * until that string changes, while road settings are read from roadCtrlSprite on every spawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 小车出场控制脚本
    /// </summary>
    public class DepatureCtrl : MonoBehaviour
    {
        public float maxTime;                     //出场最大间隔时间
        public float minTime;                     //出场最小间隔时间
        public int roadIndex;                     //路的下标
        public RoadCtrl roadCtrlSprite;

        //内部参数
        private float cdTime;                      //CD时间
        private float timing;                      //计时
        private string[] myCars;
        private string myCarString;
        /// <summary>
        /// Ids of owned cars whose carvalue is at most the road's LevelLow. Distinguish fills this
        /// list together with aboveCar, and both are cleared whenever the car string changes.
        /// </summary>
        private List<string> beLowCar=new List<string>();
        private List<string> aboveCar=new List<string>();
        private RoadCarModel carModel;

        void Start()
        {
            //如果最小间隔时间小于3秒，就一开始直接生成，不需要产生等待CD时间
            if (minTime<=3.0f)
            {
                // A zero interval makes the first Update spawn at once, and it skips the chance
                // roll there.
                cdTime = 0.0f;
            }
            else
            {
                //随机产生CD时间
                cdTime = Random.Range(minTime, maxTime);    
            }
        }

        /// <summary>
        /// Forces the next Update to spawn, because timing is never below 0 and cdTime == 0 skips
        /// the chance roll.
        /// </summary>
        public void SetCdTime()
        {
            cdTime = 0.0f;
        }

        void Update() {
            //累加计时
            timing += Time.deltaTime;

            //计时大于CD时间 产生汽车
            if (timing >= cdTime) {

                // Range(0,100) gives 0 to 99, and a car spawns when the roll is at most
                // RandomNoCar. With RandomNoCar at 80, a car spawns on 81 of 100 rolls.
                int noProb = Random.Range(0,100);
                if (noProb <= roadCtrlSprite.RandomNoCar || cdTime==0)
                {
                    InstanceCar();
                }

                //清零计时器
                timing = 0.0f;
                // The interval is redrawn only while the game runs; otherwise the old one,
                // possibly 0, is kept.
                OnSetCdTime();
            }
        }

        /// <summary>
        /// 生成汽车
        /// </summary>
        void InstanceCar() {

            if (GameMainCtrl.instance.IsGame)
            {
                carModel = null;
                //利用对象池
                GameObject tempCarObj = RoadCarPooler.roadCarPool.Get(Vector3.zero, transform);
                tempCarObj.transform.localEulerAngles = Vector3.zero;
                CarCtrl carCtrl = tempCarObj.GetComponent<CarCtrl>();

                // After a purchase the newest car (last entry of the car string) spawns once on the
                // first spawner to run, and its cached lists are reset so they are rebuilt from the
                // new string.
                if (LocalData.IsBuyCar)
                {
                    LocalData.IsBuyCar = false;
                    myCars = null;
                    beLowCar.Clear();
                    aboveCar.Clear();
                    string carString = LocalData.GetCurCarString();
                    myCarString = carString;
                    myCars = carString.Split('|');
                    carModel=DataManager.RoadCarDic[int.Parse(myCars[myCars.Length-1])];
                }
                else
                {
                    // Rebuilt whenever the owned cars change, so a car bought after another spawner
                    // took the purchase flag reaches this one too.
                    string carString = LocalData.GetCurCarString();
                    if (carString != myCarString)
                    {
                        myCarString = carString;
                        myCars = carString.Split('|');
                        beLowCar.Clear();
                        aboveCar.Clear();
                    }
                    // With no level split, each owned car is equally likely; for example, "3|7|12"
                    // gives each id a one-in-three chance.
                    if (roadCtrlSprite.LevelLow <= 0)
                    {
                        carModel = DataManager.RoadCarDic[int.Parse(myCars[Random.Range(0, myCars.Length)])];
                    }
                    else
                    {
                        Distinguish(roadCtrlSprite.LevelLow);
                        // pro runs from 0 to 9, so RateNum is a chance out of ten of picking a car
                        // at or below the level; RateNum 7 takes beLowCar on rolls 0 to 6. When
                        // aboveCar is empty, the other branch also draws from beLowCar.
                        int pro = Random.Range(0, 10);
                        if (pro < roadCtrlSprite.RateNum)
                        {
                            string carId = beLowCar[Random.Range(0, beLowCar.Count)];
                            carModel = DataManager.RoadCarDic[int.Parse(carId)];
                        }
                        else
                        {
                            if (aboveCar.Count > 0)
                            {
                                string carId = aboveCar[Random.Range(0, aboveCar.Count)];
                                carModel = DataManager.RoadCarDic[int.Parse(carId)];
                            }
                            else
                            {
                                string carId = beLowCar[Random.Range(0, beLowCar.Count)];
                                carModel = DataManager.RoadCarDic[int.Parse(carId)];
                            }
                        }
                    }
                }



                //车辆进行初始化
                if (carCtrl != null && carModel!=null)
                {
                    // The car is set up with this lane's index and the road's speed. If the pooled
                    // object has no CarCtrl or no model was found, it goes straight back to the
                    // pool.
                    carCtrl.OnInit(carModel, roadIndex, roadCtrlSprite.RoadSpeed);
                }
                else
                {
                    RoadCarPooler.roadCarPool.Free(tempCarObj, GameMainCtrl.instance.carPoolParent);
                }
            }
        }

        /// <summary>
        /// Splits myCars by carvalue against levelValue and skips ids whose model is null. The
        /// split runs only while both lists are empty, so it stays fixed until InstanceCar clears
        /// them for a new car string.
        /// </summary>
        void Distinguish(int levelValue)
        {
            if (beLowCar.Count == 0 && aboveCar.Count == 0)
            {
                for (int i = 0; i < myCars.Length; i++)
                {
                    RoadCarModel tempCarModel = DataManager.RoadCarDic[int.Parse(myCars[i])];

                    if (tempCarModel != null)
                    {
                        if(tempCarModel.carvalue <= levelValue)   
                        {
                            beLowCar.Add(myCars[i]);
                        }
                        else
                        {
                            aboveCar.Add(myCars[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清理所有子物体
        /// </summary>
        public void ClearCar()
        {
            // Walks from the last child down, so the indexes stay valid if freeing a car moves it
            // out of this transform.
            for (int i = transform.childCount-1; i >= 0; i--)
            {
                RoadCarPooler.roadCarPool.Free(transform.GetChild(i).gameObject, GameMainCtrl.instance.carPoolParent);
            }
        }

        void OnSetCdTime()
        {
            if (GameMainCtrl.instance.IsGame)
            {
                cdTime = Random.Range(minTime, maxTime);
            }
        }

    }
}
