/*
 * Acts as the scene's car manager: it turns the static car table into player-specific prices and
 * creates the car objects seen in the menu and in play. On Awake it first completes the table's
 * prices and produce and builds mLatestCarPrice from the player's purchase counts. It then finds
 * the scene object named Car and shows the player's current car; anything reading mLatestCarPrice
 * depends on that order. Prefabs and sprites are matched by CarType through linear searches of
 * inspector lists. Reskinning swaps shared mesh and materials instead of replacing the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace MELDENEX.ElegantCar
{


    /// <summary>
    /// 车辆类型数据
    /// </summary>
    [Serializable]
    public class CarData
    {
        public CarType type;            //车辆类型
        public Mesh mWheel;             //车轮
        public Material mMaterial;     //材质
    }

    /// <summary>
    /// 车辆管理【cars数据，价格，product】
    /// </summary>
    public class CarsManager : MonoBehaviour
    {
        /// <summary>
        /// Current price of each car after its purchase count, filled by Init. GetRecomendCar
        /// indexes it directly, so Init must have run first.
        /// </summary>
        public Dictionary<CarType, BigInt> mLatestCarPrice = new Dictionary<CarType, BigInt>();    //车辆最新报价

        public List<CarObj> prefabList = new List<CarObj>();    //车辆3D模型

        public List<CarData> mCarsData = new List<CarData>();     //车辆UI数据

        public List<CarSprite> mSpriteList = new List<CarSprite>(); //车辆图标

        public Transform car3DModelParent;



        public GameObject car3DModelEffects;
        /// <summary>
        /// Menu display copy. ChangeShowCar destroys the previous one before building the next, so
        /// only one is kept here at a time.
        /// </summary>
        GameObject mCar;//在主菜单展示的车
        /// <summary>
        /// Scene object found by the name Car in Awake. ChangeCar(CarType) reskins it in place
        /// rather than instantiating a new car.
        /// </summary>
        private GameObject gameCar;//用于传递给game3Dcar的car
        [HideInInspector]
        public CarType gameCarType; //游戏里面的车车型（如果在用某辆车的时候收取加倍金币则会存下来对应的车）
        [HideInInspector]
        public CarObj gameCarObj;//游戏里面的车的属性

        private void Awake()
        {
            // Init comes first so that table prices, produce and mLatestCarPrice are ready before
            // the display car is built.
            Init();
            gameCar = GameObject.Find("Car");
            ChangeShowCar(PlayerInfoManager.Instance.playerInfo.currentCar);
        }
        private GameObject Build3DCarModel(CarType type)
        {
            var car = Instantiate(GetCarObj(type).mCarObj);
            car.name = type.ToString();
            return car;
        } 

        #region 玩家数据相关数据初始化
        /// <summary>
        /// 将Ui部分数据初始化
        /// </summary>
        public void Init()
        {

            //价格计算
            int primalyPrice = Cars.mPrimalyPrice;
            // Running price carried from level to level. Each level's price derives from the one
            // before, so entries must be visited in ascending level order.
            BigInt latestCarPrice = new BigInt(primalyPrice);
            foreach (var item in Cars.CarsModelData)
            {
                if (item.Value.level == 2)
                {
                    item.Value.price = latestCarPrice;
                }
                if (item.Value.level > 2)
                {
                    // Levels from 3 up multiply the running price by mPriceUp and store it. Level
                    // 1 matches neither branch and keeps the 100 from the table.
                    item.Value.price = latestCarPrice * Cars.mPriceUp;
                    latestCarPrice = latestCarPrice * Cars.mPriceUp;
                }
            }

            //产量计算
            int primalyProduce = Cars.mPrimalyProduce;
            BigInt primalyCarProduce = new BigInt(primalyProduce);
            foreach (var item in Cars.CarsModelData)
            {
                if (item.Value.level == 1)
                {
                    item.Value.produce = primalyCarProduce;
                }
                if (item.Value.level > 1)
                {
                    // Each level doubles the previous produce and adds its own level number: 25 →
                    // 25 × 2 + 2 = 52 → 52 × 2 + 3 = 107 → 218.
                    item.Value.produce = primalyCarProduce * 2 + new BigInt(item.Value.level);
                    primalyCarProduce = item.Value.produce;
                }
            }

            //购买次数
            foreach (var item in Cars.CarsModelData)
            {
                var multCoeff = item.Key > CarType.Car_Level2 ? Cars.mBuyPriceUp : Cars.mBuyPrimaryPriceUp;
                // buyTimes is indexed by the key's integer value. When the saved list is too short
                // for this key, a zero count is appended and the base price is used unchanged;
                // index and key stay aligned when keys arrive in ascending, consecutive order
                // starting at the list's length.
                if (PlayerInfoManager.Instance.playerInfo.buyTimes.Count <= (int)item.Key)
                {
                    PlayerInfoManager.Instance.playerInfo.buyTimes.Add(0);
                    mLatestCarPrice.Add(item.Key, item.Value.price);
                }
                else
                {
                    var latestPrice = item.Value.price;
                    // Multiplies once per recorded purchase, so a count of 0 leaves the base
                    // price.
                    for (int i = 0; i < PlayerInfoManager.Instance.playerInfo.buyTimes[(int)item.Key]; i++)
                    {
                        latestPrice *= multCoeff;
                    }
                    // Indexer assignment overwrites any existing entry, so a repeated Init
                    // refreshes prices from the current counts.
                    mLatestCarPrice[item.Key] = latestPrice;
                }
            }


        }
        #endregion

        #region 单例
        private static CarsManager _instance; //实例 保证了全局单一实例
        /// <summary>
        /// 获取车辆管理类
        /// </summary>
        public static CarsManager Instance
        {
            get
            {
                // Caches the first CarsManager found in the scene. Unity's overloaded null check
                // also treats a destroyed instance as missing, so a new one is looked up then.
                return _instance != null ? _instance : (_instance = FindObjectOfType<CarsManager>());
            }
        }
        #endregion

        /// <summary>
        /// 创建一辆车
        /// </summary>
        public GameObject CreateCar(CarType type)
        {
            var car = GetCarObj(type);
            if (car == null)
            {
                Debug.LogError("No prefab for type:" + type);
                return null;
            }
            GameObject newCar;
            newCar = Instantiate(car.mCarObj);
            return newCar;
        }

        /// <summary>
        /// 改造车
        /// </summary>
        public void ChangeCar(GameObject obj, CarType type)
        {
            var car = GetCarObj(type);

            if (car == null)
            {
                Debug.LogError("No prefab for type:" + type);
                return;
            }

            // On both the target and the prefab, GetComponentInChildren takes the first MeshFilter
            // or MeshRenderer on the object or its descendants. Assigning the shared assets makes
            // the target reference the prefab's mesh and materials; its transform and other
            // components stay as they were.
            obj.GetComponentInChildren<MeshFilter>().sharedMesh = car.mCarObj.GetComponentInChildren<MeshFilter>().sharedMesh;
            obj.GetComponentInChildren<MeshRenderer>().sharedMaterials = car.mCarObj.GetComponentInChildren<MeshRenderer>().sharedMaterials;
        }

        /// <summary>
        /// 根据类型改造车
        /// </summary>
        public void ChangeCar(CarType type)
        {
            // Records the type and prefab entry before reskinning. When no prefab matches,
            // gameCarObj becomes null and the call below logs and leaves gameCar unchanged.
            gameCarType = type;
            gameCarObj = GetCarObj(type);
            ChangeCar(gameCar, type);
        }

        /// <summary>
        /// 根据类型获取车辆数据
        /// </summary>
        private CarObj GetCarObj(CarType type)
        {
            // Returns the first entry with this type, or null.
            foreach (CarObj item in prefabList)
            {
                if (item.type == type) return item;
            }
            return null;
        }

        #region 车辆数值计算接口
        /// <summary>
        /// 车辆生产器
        /// </summary>
        /// <param name="car">派生车类型</param>
        public float CarProducer(CarType car)
        {
            if (!Cars.CarsModelData.ContainsKey(car))
            {
                Debug.LogError("no such cars，be careful");
                return 0;
            }
            var data = Cars.CarsModelData[car];
            // Output doubles per level from 25: level 3 gives 25 × 2² = 100. This formula is
            // separate from the produce values Init stores, which give 107 for level 3.
            return Cars.mPrimalyProduce * Mathf.Pow(2, data.level - 1);
        }

        public float GetCarPrice(CarType car, int hasBuyTimes)
        {
            if (!Cars.CarsModelData.ContainsKey(car))
            {
                Debug.LogError("no such cars，be careful");
                return 0;
            }
            var data = Cars.CarsModelData[car];
            return 0;
        }
        #endregion

        public Sprite GetCarSprite(CarType car)
        {
            foreach (var item in mSpriteList)
            {
                if (item.type == car)
                {
                    return item.mCarSprite;
                }
            }
            return null;
        }

        public Sprite GetCarShadowSprite(CarType car)
        {
            foreach (var item in mSpriteList)
            {
                if (item.type == car)
                {
                    return item.mCarShadowSprite;
                }
            }
            return null;
        }

        public CarModel GetCarModel(int level)
        {
            foreach (var item in Cars.CarsModelData)
            {
                if (item.Value.level == level)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// 修改层及其子物体的层
        /// </summary>
        /// <param name="trans">要改变的物体Transform</param>
        /// <param name="targetLayer">要变的层名字</param>
        private void ChangeLayer(Transform trans, string targetLayer)
        {
            // NameToLayer returns −1 for an undefined layer. In that case only a message is
            // logged, and neither the object nor its children change.
            if (LayerMask.NameToLayer(targetLayer) == -1)
            {
                Debug.Log("Layer中不存在,请手动添加LayerName");
            }
            else
            {
                trans.gameObject.layer = LayerMask.NameToLayer(targetLayer);
                foreach (Transform child in trans)
                {
                    ChangeLayer(child, targetLayer);
                }
            }
        }

        public void ChangeShowCar(CarType type)
        {
            if (mCar != null)
            {
                Destroy(mCar); mCar = null;
            }
            mCar = Build3DCarModel(type);
            mCar.transform.localScale = Vector3.one * 0.25f;
            // Passing false keeps the 0.25 local scale and local placement relative to the parent
            // instead of compensating for the parent's transform.
            mCar.transform.SetParent(car3DModelParent, false);
            mCar.AddComponent<RotateSelf>().rotateSpeed = -1;
            mCar.transform.localRotation = Quaternion.Euler(0, 220, 0);
            ChangeLayer(mCar.transform, "3DOverlay");
            // Iterating a Transform visits only its direct children, so trail renderers deeper in
            // the hierarchy stay active.
            foreach (var item in mCar.transform)
            {
                if (((Transform)item).GetComponent<TrailRenderer>() != null)
                {
                    ((Transform)item).gameObject.SetActive(false);
                }
            }
            Game.Instance.car.BuildGame();
        }

        /// <summary>
        /// 获取当前推荐车辆
        /// </summary>
        public CarType GetRecomendCar()
        {
            // Starts four levels below the player's level, floored at 1, and lets the search go at
            // most five cars further down, also floored at 1. For example, currentLevel 20 gives
            // car 16 and a floor of 11.
            int currentCar = PlayerInfoManager.Instance.playerInfo.currentLevel - 4 > 1 ? PlayerInfoManager.Instance.playerInfo.currentLevel - 4 : 1;
            int minIndex = currentCar - 5 > 1 ? currentCar - 5 : 1;
            BigInt latestPrice = mLatestCarPrice[(CarType)currentCar];
            for (int i = currentCar - 1; i >= minIndex; i--)
            {
                var nextCarPrice = mLatestCarPrice[(CarType)i] * 2;
                // The walk continues while twice a cheaper car's current price reaches the running
                // threshold, raising the threshold to that doubled price; the first car that falls
                // short is returned. With untouched base prices a car costs 1/3.15 of the next, so
                // currentCar − 1 comes back at once. When the start car is 1 the loop never runs
                // and 1 is returned.
                if (nextCarPrice >= latestPrice)
                {
                    latestPrice = nextCarPrice;
                }
                else
                {
                    return (CarType)i;
                }
            }
            return (CarType)currentCar;
        }

        /// <summary>
        /// 开启车子特效
        /// </summary>
        public void Show3DModelEffects()
        {
            if (car3DModelEffects != null)
            {
                car3DModelEffects.SetActive(true);
                // Stopping by name before starting again restarts the 15 second timer, so repeated
                // calls extend the effect instead of letting an older timer hide it early.
                StopCoroutine("Stop3DModelEffects");
                StartCoroutine("Stop3DModelEffects");
            }
        }

        IEnumerator Stop3DModelEffects()
        {
            yield return new WaitForSeconds(15);
            car3DModelEffects.SetActive(false);
        }
    }

    /// <summary>
    /// 车辆3D模型prefab数据
    /// </summary>
    [Serializable]
    public class CarObj
    {
        public CarType type;     //车辆类型
        /// <summary>
        /// Instantiated by CreateCar and Build3DCarModel, and used as the source of mesh and
        /// materials in ChangeCar.
        /// </summary>
        public GameObject mCarObj;  //车辆预制物体
    }

    /// <summary>
    /// 车辆UIsprite数据
    /// </summary>
    [Serializable]
    public class CarSprite
    {
        public CarType type;     //车辆类型
        public Sprite mCarSprite;  //车辆UI图片
        public Sprite mCarShadowSprite;  //车辆UI图片
    }
}
