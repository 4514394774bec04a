/*
 * Loads game configuration tables from JSON on first use and keeps them in static dictionaries
 * keyed by int. It also turns the saved player level into a level row and a pass reward. Each
 * table property takes its own lock, loads through GameCommon.LoadConfig only while its field is
 * null, and returns that same dictionary on later calls. GetDicLevelModel and passLevelMoney both
 * read "PlayerLevel" from PrefsData and go through LevleDic.
 */
using SDK.Scripts.App;
using System.Collections.Generic;
using FrameWork.Scripts.Module;
using RoadCar.Sprite;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DataManager
{
    /// <summary>
    /// Guards only the lazy load of _levelDataModel; the other tables each use their own lock
    /// object.
    /// </summary>
    static object locker = new object();
    private static Dictionary<int, LevelDataModel> _levelDataModel = null;

    public static Dictionary<int, LevelDataModel> LevleDic
    {
        get
        {
            lock (locker)
            {
                if (_levelDataModel == null)
                {
                    _levelDataModel = new Dictionary<int, LevelDataModel>();
                    GameCommon.LoadConfig<LevelDataModel>("Level.json", out _levelDataModel);
                }
                return _levelDataModel;
            }
        }
    }

   public static LevelDataModel GetDicLevelModel()
   {
       int playerLevel = PrefsData.GetInt("PlayerLevel");

       // Levels above 24 cycle through 13–24: 30 becomes 18, and 37 becomes 25 and then 13. Levels
       // of 24 or less are used as they are.
       while (playerLevel>24)
       {
           playerLevel -= 12;
       }

       return LevleDic[playerLevel];

   }

   public static int passLevelMoney()
   {
       int currlevel = PrefsData.GetInt("PlayerLevel");
       LevelDataModel _model = DataManager.GetDicLevelModel();
       // Above 24 the reward grows by 50 per level, so level 30 gives 1100 + 6 × 50 = 1400. The
       // level row is still looked up before this check.
       if (currlevel>24)
       {
           return 1100 + (currlevel - 24) * 50;
       }
       else
           return _model.passmoney;
   }

    static object roadCar = new object();
    private static Dictionary<int, RoadCarModel> _roadCarModel = null;
    public static Dictionary<int, RoadCarModel> RoadCarDic
    {
        get
        {
            lock (roadCar)
            {
                if (_roadCarModel == null)
                {
                    _roadCarModel = new Dictionary<int, RoadCarModel>();
                    GameCommon.LoadConfig<RoadCarModel>("RoadCar.json", out _roadCarModel);
                }
                return _roadCarModel;
            }
        }
    }

    static object roadData = new object();
    private static Dictionary<int, RoadDataModel> _roadDataModel = null;
    public static Dictionary<int, RoadDataModel> RoadDataDic
    {
        get
        {
            lock (roadData)
            {
                if (_roadDataModel == null)
                {
                    _roadDataModel = new Dictionary<int, RoadDataModel>();
                    GameCommon.LoadConfig<RoadDataModel>("RoadData.json", out _roadDataModel);
                }
                return _roadDataModel;
            }
        }
    }


    static object carlocker = new object();
    private static Dictionary<int, CarDataModel> _carDataModel = null;

    public static Dictionary<int, CarDataModel> CarDataDic
    {
        get
        {
            lock (carlocker)
            {
                if (_carDataModel == null)
                {
                    _carDataModel = new Dictionary<int, CarDataModel>();
                    GameCommon.LoadConfig<CarDataModel>("Car.json", out _carDataModel);
                }
                return _carDataModel;
            }
        }
    }

}
