/*
 * Lays out one segment's parking lane. On Awake it places parkingnum + 1 zebra lines per side and
 * fills each of the parkingnum slots on both sides with a randomly chosen obstacle prefab. Slots
 * are d = 270 / parkingnum long, centred at local z -135 + d/2 + d*i. OnInstanceObs refills the
 * slots from the obstacle pool and can turn up to two of them into parking spaces by moving and
 * activating airCarObj entries. UseObsObj returns the obstacles and hides those spaces.
 * GetLeftOrRight and isPerFect answer from the spaces that are active.
 */
using RoadCar;
using UnityEngine;
using UnityEngine.UI;

public class TrackSegment : MonoBehaviour
{
    [SerializeField] public Transform pathParent;   //障碍物父对象
    [SerializeField] public GameObject zebraPrefab;//白色斑马线
    [SerializeField] public Transform whiteLeft;//白左
    [SerializeField] public Transform whiteRight;//白右
    [SerializeField] public Transform obsLeft;  //障碍物左
    [SerializeField] public Transform obsRight;  //障碍物右
    [SerializeField] public GameObject[] obsList; //障碍物
    /// <summary>
    /// Indexed as [0] and [1] below, so at least two entries are needed.
    /// </summary>
    [SerializeField] public GameObject[] airCarObj;

    private bool isStart = true;
    [SerializeField] public float maxPositionZ = 270;

    void Awake()
    {
        this.CreatorWhiteLine();
    }

    /// <summary>
    /// 判断点击左边还右边
    /// </summary>
    /// <returns></returns>
    public bool GetLeftOrRight(float positionZ)
    {
        // Returns true when the only active space has world x > 0, and also when no space is
        // active. When both spaces are active, only airCarObj[0] decides; OnInstanceObs puts both
        // spaces on the same side.
        if (airCarObj[0].activeSelf && !airCarObj[1].activeSelf)
        {
            if (airCarObj[0].transform.position.x > 0)
            {
                return true;
            }
            return false;
        }
        else if (!airCarObj[0].activeSelf && airCarObj[1].activeSelf)
        {
            if (airCarObj[1].transform.position.x > 0)
            {
                return true;
            }
            return false;
        }
        else if (!airCarObj[0].activeSelf && !airCarObj[1].activeSelf)
        {
            return true;
        }
        else
        {
            if (airCarObj[0].transform.position.x > 0)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 判断是否完美停车
    /// </summary>
    /// <param name="zPosition"></param>
    /// <returns></returns>
    public bool isPerFect(float zPosition)
    {
        // The z tolerance shrinks as slots shorten: 11 for 6 slots, 8 for 7 slots and 6 for 8
        // slots. Any other parkingnum is never perfect. For example, with 7 slots, a space at z
        // 100 and a stop at 92 gives |8| <= 8, which is perfect.
        LevelDataModel levelModel = DataManager.GetDicLevelModel();
        bool isPerfect = false;
        for (int i = 0; i < airCarObj.Length; i++)
        {
            if (airCarObj[i].activeSelf)
            {
                if (levelModel.parkingnum == 6)
                {
                    if (Mathf.Abs(airCarObj[i].transform.position.z - zPosition) <= 11)
                    {
                        isPerfect = true;
                        break;
                    }
                }
                else if (levelModel.parkingnum == 7)
                {
                    if (Mathf.Abs(airCarObj[i].transform.position.z - zPosition) <= 8)
                    {
                        isPerfect = true;
                        break;
                    }
                }
                else if (levelModel.parkingnum == 8)
                {
                    if (Mathf.Abs(airCarObj[i].transform.position.z - zPosition) <= 6)
                    {
                        isPerfect = true;
                        break;
                    }
                }
            }
        }
        return isPerfect;
    }

    /// <summary>
    /// 生成障碍
    /// </summary>
    /// <param name="obsParent"></param>
    /// <param name="addDis"></param>
    /// <param name="i"></param>
    void OnCreatorObs(Transform obsParent, float addDis,int i)
    {
        // Places the obstacle at its slot centre. With 6 slots, d is 45, so slot 0 sits at -112.5
        // and slot 5 at 112.5.
        GameObject obsObject=ObstaclePooler.obstaclePool.Get(new Vector3(0, 0, -135 + (addDis/2)+(addDis*i)), obsParent);
        obsObject.transform.parent = obsParent;
        // Obstacles named "rotation_" face 0 degrees on the right side and 180 degrees on the
        // left.
        if (obsObject.name.Contains("rotation_"))
        {
            if (obsParent == obsRight)
            {
                obsObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                obsObject.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
    }

    /// <summary>
    /// 生成斑马线
    /// </summary>
    void CreatorWhiteLine()
    {
        LevelDataModel levelModel = DataManager.GetDicLevelModel();
        if (levelModel != null)
        {
            // With 6 slots, d is 45, and each space is scaled to 5.6 by 2d/9, which is 10.
            float disNum = 270 / (float)levelModel.parkingnum;
            for (int i = 0; i < airCarObj.Length; i++)
            {
                airCarObj[i].transform.localScale = new Vector3(5.6f, ((disNum*2)/9), 1);
            }
            // The <= bound yields parkingnum + 1 lines on slot boundaries. Six slots give seven
            // lines from -135 to 135.
            for (int i = 0; i <= levelModel.parkingnum; i++)
            {
                this.InstantiateZebra(whiteLeft, disNum * i);
                this.InstantiateZebra(whiteRight, disNum * i);
            }
            //创建所有障碍物
            for (int i = 0; i < levelModel.parkingnum; i++)
            {
                // Random.Range with int bounds excludes the upper bound, so any prefab index can
                // be picked.
                InstantiateObs(obsList[Random.Range(0, obsList.Length)], obsLeft, disNum, i);
            }
            for (int i = 0; i < levelModel.parkingnum; i++)
            {
                InstantiateObs(obsList[Random.Range(0, obsList.Length)], obsRight, disNum, i);
            }
        }
    }

    /// <summary>
    /// 从对象池出来生成障碍物
    /// </summary>
    public void OnInstanceObs()
    {
        LevelDataModel levelModel = DataManager.GetDicLevelModel();
        if (levelModel != null)
        {
            float disNum = 270 / (float)levelModel.parkingnum;
            if (isStart)
            {
                // Caps parking spaces at two per segment; count is shared across both sides.
                float pnum = 2f;
                int count = 0;
                for (int i = 0; i < levelModel.parkingnum; i++)
                {
                    // Random.Range(0f, 1f) can return either end. Slots 0 to 2 are forced to 1, so
                    // they get obstacles whenever parkingrate is below 1.
                    float randomRate = UnityEngine.Random.Range(0f, 1f);
                    if (i <= 2)
                    {
                        randomRate = 1;
                    }
                    // A slot becomes a space candidate when the roll is at or below parkingrate. A
                    // rate of "0.3" gives roughly a 30% chance per eligible slot. The rate is
                    // parsed with the invariant culture so "." is the decimal separator.
                    if (randomRate > float.Parse(levelModel.parkingrate, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        this.OnCreatorObs(obsLeft, disNum, i);
                    }
                    else
                    {
                        if (count >= pnum)
                        {
                            this.OnCreatorObs(obsLeft, disNum, i);
                        }
                        else
                        {
                            // The left loop passes +1, which gives local x 25; the right loop
                            // passes -1, which gives -25.
                            SetAirCarStop(count, 1, disNum, i);
                            count = count + 1;
                        }
                    }
                }
                for (int i = 0; i < levelModel.parkingnum; i++)
                {
                    float randomRate = UnityEngine.Random.Range(0f, 1f);
                    // Once the left side has any space, count > 0 forces every right slot to hold
                    // an obstacle. Spaces therefore appear on one side only.
                    if (i <= 2 || count > 0)
                    {
                        randomRate = 1;
                    }
                    if (randomRate > float.Parse(levelModel.parkingrate, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        this.OnCreatorObs(obsRight, disNum, i);
                    }
                    else
                    {

                        if (count >= pnum)
                        {
                            this.OnCreatorObs(obsRight, disNum, i);
                        }
                        else
                        {
                            SetAirCarStop(count, -1, disNum, i);
                            count = count + 1;
                        }
                    }
                }
            }
            else
            {
                this.FullCreatorObs(levelModel, disNum);
            }
        }
    }

    void SetAirCarStop(int curIndex, int leftIndex, float addDis, int i)
    {
        // The guard matches the two space objects indexed in GetLeftOrRight.
        if (curIndex < 2)
        {
            airCarObj[curIndex].transform.localPosition = new Vector3(25 * leftIndex, 0, -135 + (addDis / 2) + (addDis * i));
            airCarObj[curIndex].SetActive(true);
        }
    }


    /// <summary>
    /// Fills every slot on both sides with an obstacle and opens no spaces.
    /// </summary>
    void FullCreatorObs(LevelDataModel levelModel, float disNum)
    {
        //创建所有障碍物
        for (int i = 0; i < levelModel.parkingnum; i++)
        {
            this.OnCreatorObs(obsLeft, disNum, i);
        }
        for (int i = 0; i < levelModel.parkingnum; i++)
        {
            this.OnCreatorObs(obsRight, disNum, i);
        }
    }

    /// <summary>
    /// 生成障碍物
    /// </summary>
    /// <param name="instaGameObj"></param>
    /// <param name="obsParent"></param>
    /// <param name="addDis"></param>
    /// <param name="i"></param>
    void InstantiateObs(GameObject instaGameObj, Transform obsParent, float addDis,int i)
    {
        // Awake obstacles are instantiated directly rather than taken from the pool, and UseObsObj
        // later frees them into the obstacle pool like pooled ones.
        GameObject newObj = GameObject.Instantiate(instaGameObj) as GameObject;
        newObj.transform.parent = obsParent;
        // Set after reparenting, so the position is relative to the side's transform.
        newObj.transform.localPosition = new Vector3(0, 0, -135 + (addDis / 2) + (addDis * i));
        if (instaGameObj.name.Contains("rotation_"))
        {
            if (obsParent == obsRight)
            {
                newObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                newObj.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
    }

    /// <summary>
    /// 生成斑马线
    /// </summary>
    /// <param name="zebraParent"></param>
    void InstantiateZebra(Transform zebraParent, float addDis)
    {
        GameObject newObj = GameObject.Instantiate(zebraPrefab) as GameObject;
        newObj.transform.parent = zebraParent;
        // addDis is already d*i here, so each line sits on a slot boundary rather than a slot
        // centre.
        newObj.transform.localPosition = new Vector3(0, 0, -135 + addDis);
    }

    public void UseObsObj()
    {
        // Walks children from last to first, so removing one from obsLeft does not shift the ones
        // still to be visited.
        for (int i = obsLeft.childCount - 1; i >= 0; i--)
        {
            var go = obsLeft.GetChild(i).gameObject;
            if (go != null)
            {
                ObstaclePooler.obstaclePool.Free(go, TrackManager.instance.obsPoolParent);
            }
        }
        for (int i = obsRight.childCount - 1; i >= 0; i--)
        {
            var go = obsRight.GetChild(i).gameObject;
            if (go != null)
            {
                ObstaclePooler.obstaclePool.Free(go, TrackManager.instance.obsPoolParent);
            }
        }
        // Hides both spaces so a reused segment starts with no parking space until OnInstanceObs
        // sets new ones.
        for (int i = 0; i < airCarObj.Length; i++)
        {
            airCarObj[i].SetActive(false);
        }
    }
}
