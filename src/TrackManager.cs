/*
 * Keeps a rolling window of three city track segments along z for the current level. Awake builds
 * the city pool from the level's scene name, and builds the obstacle pool. Start places segments
 * at z 0, 396 and 792. FreeCityToPool returns the front segment and its obstacles to their pools
 * and spawns the next segment 396 further on. The side and perfect-stop queries read
 * cityStacks[0]. The two replay methods rebuild the window from index 0.
 */
using System.Collections.Generic;
using UnityEngine;


public class TrackManager : MonoBehaviour
{
    [SerializeField] public GameObject newYorkCityPrefab;//纽约
    [SerializeField] public GameObject japanCityPrefab;//日本
    [SerializeField] public GameObject shenzhenPrefab;//深圳
    [SerializeField] public GameObject shanghaiPrefab;//上海
    [SerializeField] public GameObject beijingPrefab;//北京
    [SerializeField] public GameObject obsPrefab;//障碍物
    /// <summary>
    /// Live segments sit under cityParent; freed ones go under cityPoolParent.
    /// </summary>
    [SerializeField] public Transform cityParent;   //城市父对象
    [SerializeField] public Transform cityPoolParent;   //城市父对象
    [SerializeField] public Transform obsPoolParent;   //obs父对象
    [SerializeField] public CarControl NPCCar;
    /// <summary>
    /// Ordered front to back by z.
    /// </summary>
    List<GameObject> cityStacks = new List<GameObject>();
    /// <summary>
    /// Index of the newest segment, which lies at z = 396 * curIndex.
    /// </summary>
    private int curIndex = 0;
    /// <summary>
    /// Not read inside this class; other code reaches it through the accessor pair below.
    /// </summary>
    private bool isStartGame = false;

    protected static TrackManager s_Instance = null;
    public static TrackManager instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        Application.targetFrameRate = 60;
        s_Instance = this;   
        // The city pool has to exist before Start creates the first segments.
        OnPoolInit();
        ObstaclePooler.obstaclePool = new Pooler(obsPrefab, 0, obsPoolParent);
    }

    void Start()
    {
        OnCreatorInitCity();
    }
    public bool GetIsStartGame()
    {
        return isStartGame;
    }
    public void SetIsStartGame(bool isstart)
    {
        isStartGame = isstart;
    }
    void OnCreatorInitCity()
    {
        cityStacks.Clear();
        for (int i = 0; i < 3; i++)
        {
            GameObject cityObject = this.CreatorCity(i);
            cityStacks.Add(cityObject);
        }
        // Indices 0 to 2 were just created.
        curIndex = 2;
    }

    /// <summary>
    /// Rebuilds after a win. Segments are destroyed rather than pooled, the city pool is cleared
    /// and rebuilt by OnPoolInit, and so the prefab follows the current level's scene. Unlike
    /// FailGameAgain, it does not call OnInstanceObs on the new segments.
    /// </summary>
    public void SuccessAgain()
    {
        for (int i = 0; i < cityStacks.Count; i++)
        {
            GameObject cityObject = cityStacks[i];
            if (cityObject != null)
            {
                TrackSegment trackObj = cityObject.GetComponent<TrackSegment>();
                if (trackObj)
                {
                    trackObj.UseObsObj();
                }
            }
            Destroy(cityStacks[i]);
        }
        cityStacks.Clear();
        BuilderPooler.cityPool.ClearPool();
        OnPoolInit();

        for (int i = 0; i < 3; i++)
        {
            GameObject cityObject = this.CreatorCity(i);
            if (cityObject != null)
            {
                cityStacks.Add(cityObject);
            }
        }
        curIndex = 2;
        NPCCar.ReStart();
    }

    /// <summary>
    /// A scene name matching none of the five leaves BuilderPooler.cityPool as it was.
    /// </summary>
    void OnPoolInit()
    {
        LevelDataModel levelModel = DataManager.GetDicLevelModel();
        if (levelModel.scenename == "NewYork")
        {
            BuilderPooler.cityPool = new Pooler(newYorkCityPrefab, 0, cityPoolParent);
        }
        else if (levelModel.scenename == "Japan")
        {
            BuilderPooler.cityPool = new Pooler(japanCityPrefab, 0, cityPoolParent);
        }
        else if (levelModel.scenename == "ShenZhen")
        {
            BuilderPooler.cityPool = new Pooler(shenzhenPrefab, 0, cityPoolParent);
        }
        else if (levelModel.scenename == "ShangHai")
        {
            BuilderPooler.cityPool = new Pooler(shanghaiPrefab, 0, cityPoolParent);
        }
        else if (levelModel.scenename == "BeiJing")
        {
            BuilderPooler.cityPool = new Pooler(beijingPrefab, 0, cityPoolParent);
        }
    }



    /// <summary>
    /// 游戏失败后重玩
    /// </summary>
    public void FailGameAgain()
    {
        // Replays the same level by returning segments to the pool instead of destroying them. It
        // then refills obstacles on each of the three new segments.
        for (int i = 0; i < cityStacks.Count; i++)
        {
            GameObject cityObject = cityStacks[i];
            if (cityObject != null)
            {
                TrackSegment trackObj = cityObject.GetComponent<TrackSegment>();
                if (trackObj)
                {
                    trackObj.UseObsObj();
                }
                BuilderPooler.cityPool.Free(cityObject, cityPoolParent);
            }            
        }
        cityStacks.Clear();

        for (int i = 0; i < 3; i++)
        {
            GameObject cityObject = CreatorCity(i);
            if (cityObject != null)
            {
                TrackSegment trackObj = cityObject.GetComponent<TrackSegment>();
                if (trackObj)
                {
                    trackObj.OnInstanceObs();
                }
                cityStacks.Add(cityObject);
            }
        }
        curIndex = 2;
        NPCCar.ReStart();
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void OnContinueReStart()
    {
        // Continuing keeps the track exactly as it is and only restarts the NPC car.
        NPCCar.ReStart();
    }

    /// <summary>
    /// 判断点击左边还右边
    /// </summary>
    /// <returns></returns>
    public bool isLeftOrRight(float positionZ)
    {
        // Throws if cityStacks is empty; a null front segment answers true.
        GameObject cityObject = cityStacks[0];
        if(cityObject != null)
        {
            TrackSegment trackObj = cityObject.GetComponent<TrackSegment>();
            return trackObj.GetLeftOrRight(positionZ);
        }
        return true;
    }

    /// <summary>
    /// 判断是否是完美停车
    /// </summary>
    /// <returns></returns>
    public bool isPerfect(float positionZ)
    {
        // A null front segment counts as not perfect.
        GameObject cityObject = cityStacks[0];
        if (cityObject != null)
        {
            TrackSegment trackObj = cityObject.GetComponent<TrackSegment>();
            return trackObj.isPerFect(positionZ);
        }
        return false;
    }


    /// <summary>
    /// 先释放缓存池，再创建
    /// </summary>
    public void FreeCityToPool()
    {
        GameObject cityObject = cityStacks[0];
        if (cityObject != null)
        {
            TrackSegment trackObj = cityObject.GetComponent<TrackSegment>();
            if (trackObj)
            {
                trackObj.UseObsObj();
            }
            BuilderPooler.cityPool.Free(cityObject, cityPoolParent);
        }

        // The front entry is removed even when it is null, so the window always advances.
        cityStacks.RemoveAt(0);
        // After Start, the first call frees the z 0 segment, raises curIndex to 3 and spawns at z
        // 1188.
        curIndex++;


        GameObject cityRoadObject = this.CreatorCity(curIndex);
        if (cityRoadObject != null)
        {
            TrackSegment trackObj = cityRoadObject.GetComponent<TrackSegment>();
            if (trackObj)
            {
                trackObj.OnInstanceObs();
            }
            cityStacks.Add(cityRoadObject);
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the window is empty.
    /// </summary>
    public GameObject BackFisCity()
    {
        if(cityStacks.Count>0)
        return cityStacks[0];
        return null;
    }

    /// <summary>
    /// 创建新的元素
    /// </summary>
    /// <param name="index"></param>
    GameObject CreatorCity(int index)
    {
        return BuilderPooler.cityPool.Get(new Vector3(0, 0, 396 * index), cityParent);
    }
}
