/*
 * Singleton that keeps the player's PlayerData in PlayerPrefs as JSON under a single key. On
 * construction it loads or creates the data, then resets the check-in streak and the daily ad
 * limits when their stored dates have passed. Most mutators change dataInstance and then call
 * SaveData at once, and coin or diamond spending also sends UI refresh events through
 * G_EventHandler. BuyCar combines coin or diamond spending, per-car price growth held in
 * CarsManager, and the buy counters. Because the limits come from AdsManager.Instance, first
 * access here also creates AdsManager.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using G_Engine;

namespace MELDENEX.ElegantCar
{
    public class PlayerInfoManager
    {
        private static PlayerInfoManager _instance;

        private PlayerData dataInstance;

        private bool mMuteAll;

        private PlayerInfoManager()
        {
            LoadData();
        }

        /// <summary>
        /// 单例
        /// </summary>
        public static PlayerInfoManager Instance
        {
            get { return _instance ?? (_instance = new PlayerInfoManager()); }
        }

        /// <summary>
        /// On first run this builds default data with one zero buy counter per car model and saves
        /// it; later runs deserialize the stored JSON. The two date checks run on both paths.
        /// </summary>
        public void LoadData()
        {
            if (!PlayerPrefs.HasKey(PlayerInfoKey))
            {
                dataInstance = new PlayerData();
                for (int i = 0; i < Cars.CarsModelData.Count; ++i)
                {
                    dataInstance.buyTimes.Add(0);
                }
                SaveData();
            }
            else
            {
                //获取本地数据来初始化
                var jsonData = PlayerPrefs.GetString(PlayerInfoKey);
                dataInstance = JsonUtility.FromJson<PlayerData>(jsonData);
            }
            CheckRegisterDays();
            CheckVideoTimes();
        }

        /// <summary>
        /// latestResetVideoDay holds the day after the last reset and is parsed as midnight, so any
        /// moment on that day or later triggers a refill from AdsManager's limits: 3 double, 5
        /// lucky and 5 mystery. The date is written and parsed with the current culture's short
        /// date format.
        /// </summary>
        void CheckVideoTimes()
        {
            var latestDay = DateTime.Parse(dataInstance.latestResetVideoDay);
            if (DateTime.Compare(latestDay, DateTime.Now) < 0)
            {
                dataInstance.doubleLimitTimes = AdsManager.Instance.AdsDic[AdsManager.AdsScene.DoubleBonusUI].limitTimes;
                dataInstance.luckyLimitTimes = AdsManager.Instance.AdsDic[AdsManager.AdsScene.LuckyBox].limitTimes;
                dataInstance.mysteryLimitTimes = AdsManager.Instance.AdsDic[AdsManager.AdsScene.MysteryBox].limitTimes;
                dataInstance.latestResetVideoDay = DateTime.Today.AddDays(1).ToShortDateString();
                SaveData();
            }
        }
        /// <summary>
        /// Serializes the whole PlayerData on every call.
        /// </summary>
        public void SaveData()
        {
            PlayerPrefs.SetString(PlayerInfoKey, JsonUtility.ToJson(dataInstance));
        }

        public void SetHighScore(int score)
        {
            dataInstance.highScore = score;
            SaveData();
        }
        #region X5 seconds
        /// <summary>
        /// Instance.playerInfo is this singleton's dataInstance. No lower bound is enforced here.
        /// </summary>
        public void DecreaseLeftX5Seconds()
        {
            Instance.playerInfo.leftX5CoinsSeconds--;
            SaveData();
        }

        public void IncreaseLeftX5Seconds(int seconds)
        {
            Instance.playerInfo.leftX5CoinsSeconds += seconds;
            SaveData();
        }

        public void DecreaseLeftPlusSeconds()
        {
            Instance.playerInfo.leftPlusCoinsSeconds--;
            SaveData();
        }

        public void IncreaseLeftPlusSeconds(int seconds)
        {
            Instance.playerInfo.leftPlusCoinsSeconds += seconds;
            SaveData();
        }
        #endregion

        #region Box Properties
        /// <summary>
        /// Each call grants 4 lucky cars.
        /// </summary>
        public void AddLuckyCars()
        {
            dataInstance.luckyCars += 4;
            SaveData();
        }

        public void DecreaseLuckyCars()
        {
            dataInstance.luckyCars--;
            SaveData();
        }

        public void AddMysteryCars()
        {
            dataInstance.mysteryCars += 4;
            SaveData();
        }

        public void DecreaseMysteryCars()
        {
            dataInstance.mysteryCars--;
            SaveData();
        }
        #endregion

        /// <summary>
        /// Plays the diamond sound, then adds num without checking its sign.
        /// </summary>
        public void AddDiamond(int num)
        {
            AudioManager.Instance.PlayAudio2D(Audios.GetBonusType, Audios.GetDiamond, false, 0f);
            dataInstance.ownDiamondNum += num;
            SaveData();
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnDiamondsEventName);
        }

        /// <summary>
        /// Leaves the balance unchanged when it is short. For example, with 10 owned, a request for
        /// 15 returns false; with 15 owned, it leaves 0 and sends a refresh.
        /// </summary>
        public bool UseDiamonds(int num)
        {
            if (dataInstance.ownDiamondNum < num)
                return false;
            dataInstance.ownDiamondNum -= num;
            SaveData();
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnDiamondsEventName);
            return true;
        }

        /// <summary>
        /// An empty string keeps the old name, while null passes the check and is stored.
        /// </summary>
        public void SaveName(string nickName)
        {
            if (nickName != string.Empty)
            {
                dataInstance.name = nickName;
                SaveData();
            }
        }

        const string PlayerInfoKey = "playerInfo";
        public PlayerData playerInfo { get { return dataInstance; } }

        /// <summary>
        /// Stored inverted as PrefsData.BgMusic: muting sets BgMusic to false.
        /// </summary>
        public bool MuteAll
        {
            get { return !PrefsData.BgMusic; }
            set { PrefsData.BgMusic = !value; }
        }

        /// <summary>
        /// 消费金币
        /// </summary>
        /// <returns><c>true</c>, if coins was used, <c>false</c> otherwise.</returns>
        /// <param name="price">Price.</param>
        public bool UseCoins(BigInt price)
        {
            if (dataInstance.mOwnCoins >= price)
            {
                dataInstance.mOwnCoins -= price;
                SaveData();
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnCoinsEventName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 增加金币
        /// </summary>
        /// <param name="price">Price.</param>
        public void AddCoins(BigInt price)
        {
            dataInstance.mOwnCoins += price;
            SaveData();
        }

        /// <summary>
        /// 显示金币
        /// </summary>
        /// <returns>The coins show.</returns>
        public string GetCoinsShow()
        {
            return dataInstance.mOwnCoins.GetShowNum();
        }

        /// <summary>
        /// 添加购买次数
        /// </summary>
        /// <param name="car">Car.</param>
        public void AddBuyTimes(CarType car)
        {
            if (dataInstance.buyTimes.Count > (int)car)
                dataInstance.buyTimes[(int)car]++;
            else
            {
                dataInstance.buyTimes.Add(1);
            }
            SaveData();
        }

        /// <summary>
        /// 更改停车映射
        /// </summary>
        public void ChangeParkList(int index, CarType car)
        {
            if (dataInstance.currentLevel < (int)car)
            {
                UpdateCarLevel((int)car);
            }
            dataInstance.parkingList[index] = car;
            SaveData();
        }

        /// <summary>
        /// Does not save; currentCar is the level cast to CarType, so levels and enum values share
        /// the same numbering.
        /// </summary>
        public void UpdateCarLevel(int level)
        {
            dataInstance.currentLevel = level;
            dataInstance.currentCar = (CarType)level;
        }

        /// <summary>
        /// 购买车辆操作
        /// </summary>
        /// <returns><c>true</c>, if car was bought, <c>false</c> otherwise.</returns>
        /// <param name="type">Car.</param>
        public bool BuyCar(CarType type)
        {
            var carModel = Cars.CarsModelData[type];
            if (dataInstance.currentLevel >= (int)CarType.Car_Level6 && (int)type > (dataInstance.currentLevel - 4))
            {
                if (!UseDiamonds(carModel.diamondPrice))
                {
                    SCREEN.UI.ScreenManager.Instance.ShowTips("no enough diamonds!");
                    return false;
                }
            }
            else
            {
                if (!UseCoins(CarsManager.Instance.mLatestCarPrice[type]))
                {
                    return false;
                }
                if (type <= CarType.Car_Level2)
                {
                    CarsManager.Instance.mLatestCarPrice[type] = CarsManager.Instance.mLatestCarPrice[type] * Cars.mBuyPrimaryPriceUp;
                }
                else
                {
                    CarsManager.Instance.mLatestCarPrice[type] = CarsManager.Instance.mLatestCarPrice[type] * Cars.mBuyPriceUp;
                }
            }

            AddBuyTimes(type);
            SaveData();
            return true;
        }

        /// <summary>
        /// 检查购买车辆是否足够
        /// </summary>
        /// <returns><c>true</c>, if coins was few, <c>false</c> otherwise.</returns>
        /// <param name="type">Type.</param>
        public bool CheckCarPrice(CarType type)
        {
            if (dataInstance.mOwnCoins >= CarsManager.Instance.mLatestCarPrice[type])
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否今天已经签到
        /// </summary>
        public bool HasRegisterToday
        {
            get
            {
                var latestDay = DateTime.Parse(dataInstance.latestRegisterDay);
                if (DateTime.Compare(latestDay, DateTime.Now) < 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Adds a day to the streak and sets the next allowed check-in to tomorrow.
        /// </summary>
        public void UpdateRegisterDay()
        {
            dataInstance.registerDays++;
            dataInstance.latestRegisterDay = DateTime.Today.AddDays(1).ToShortDateString();
            SaveData();
        }

        /// <summary>
        /// A streak of 7 or more resets to 0 once a new day arrives; a shorter streak carries on
        /// even if days were skipped.
        /// </summary>
        void CheckRegisterDays()
        {
            if (!HasRegisterToday && dataInstance.registerDays >= 7)
            {
                dataInstance.registerDays = 0;
                SaveData();
            }
        }

        /// <summary>
        /// Adds the buy times for upgrade.
        /// </summary>
        public void AddBuyTimesForUpgrade()
        {
            if (dataInstance.currentLevel >= (int)CarType.Car_Level6)
            {
                dataInstance.buyTimesForUpgrade++;
            }
        }

        /// <summary>
        /// Adds the combine tiems.
        /// </summary>
        public void AddCombineTiems()
        {
            if (dataInstance.currentLevel >= (int)CarType.Car_Level6)
            {
                dataInstance.combineTimes++;
            }
        }
    }
}
