/*
 * Serializable save record of one player's progress, currencies, purchase counts, tutorial flags
 * and ad-limit counters. The constructor supplies the state of a brand-new player.
 */
using System;
using System.Collections.Generic;

namespace MELDENEX.ElegantCar
{
    [Serializable]
    public class PlayerData
    {
        public int highScore;//历史最高分
        public int currentLevel;//当前等级
        public int ownDiamondNum;//拥有钻石数量
        public string name;//玩家姓名
        public CarType currentCar;
        public int parkingLevel;//停车场总数
        public List<CarType> parkingList;//记录停车场有的车
        public BigInt mOwnCoins;//拥有金币数
        public List<int> buyTimes;//存储车辆购买次数
        public int registerDays;//总共登录天数
        public int leftPlusCoinsSeconds;//某次退游戏还剩多少加倍金币时间
        public int leftX5CoinsSeconds;//某次退游戏还剩多少加倍金币时间
        public int plusTimes;//金币倍数是多少（下一级-上一级） / 上一级
        public int XP;//成就分
        public string latestRegisterDay;//最近一次登录日期
        public int lastLeftTime;
        public int gameLevel = 1;
        public bool hasFinishedToturial;
        public bool hasFinishedLevelToturial;
        public bool hasShowLevelToturial;
        public int combineTimes;//合成车辆次数
        public int buyTimesForUpgrade;//总计购买次数
        public int luckyCars;//当前幸运车
        public int mysteryCars;//当前神秘车
        public bool hasCoinToturial;
        public int doubleLimitTimes;//享受跳至车的广告次数限制
        public int luckyLimitTimes;//享受跳至车的广告次数限制
        public int mysteryLimitTimes;//享受跳至车的广告次数限制
        public string latestResetVideoDay;//享受跳至车的广告次数限制
        public PlayerData()
        {
            gameLevel = 1;
            currentLevel = 1;
            highScore = 0;
            ownDiamondNum = 0;
            name = "BateMan";
            currentCar = CarType.Car_Level1;
            parkingLevel = 1;

            // Four slots, the first holding a level 1 car and the rest CarType.Null.
            parkingList = new List<CarType> { CarType.Car_Level1, CarType.Null, CarType.Null, CarType.Null };
            // Starts with a single zero. CarsManager.Init appends a zero for each table key whose
            // integer value is at or past the list's length, so the list ends up indexed by
            // (int)CarType.
            buyTimes = new List<int> { 0 };
            mOwnCoins = new BigInt(20000);
            registerDays = 0;
            plusTimes = 1;
            leftPlusCoinsSeconds = 0;
            // The short date string of DateTime.MinValue, formatted in the current culture, stands
            // for a day never set, and no real current date produces it.
            latestRegisterDay = DateTime.MinValue.ToShortDateString();
            // Taken from the local clock through TimeManager when the object is constructed, not
            // when it is saved.
            lastLeftTime = TimeManager.Instance.DateTimeToStamp(System.DateTime.Now);
            XP = 0;
            hasFinishedToturial = false;
            hasFinishedLevelToturial = false;
            hasShowLevelToturial = false;
            combineTimes = 0;
            buyTimesForUpgrade = 0;
            luckyCars = 0;
            mysteryCars = 0;
            hasCoinToturial = false;
            doubleLimitTimes = 0;
            luckyLimitTimes = 0;
            mysteryLimitTimes = 0;
            latestResetVideoDay = DateTime.MinValue.ToShortDateString();
        }
    }
}
