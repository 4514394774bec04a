/*
 * Builds one named GameObject pool per level prefab in Awake, keyed by prefab name, and hands them
 * out through GetPool. Each pool is prefilled with inactive instances parented under the matching
 * transform, and recycling an object deactivates it. The four name lists record which keys belong
 * to single obstacles, obstacle groups, bonus items and level obstacles, so a pool can be picked
 * by category.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool : MonoBehaviour
{

    public GameObject cubeObj;
    public GameObject sectionObj;

    public Transform cubeParent;
    public Transform sectionParent;

    public GameObject groundObj;
    public GameObject ground_levelObj;
    public Transform groundParent;
    public Transform diamondParent;

    public GameObject diamondObj;

    public List<GameObject> obstacleObj;
    public Transform obstacleParent;

    public List<GameObject> obstacleGroupObj;

    public List<GameObject> bonusObj;

    public List<GameObject> levelObstaclesObj;

    private Dictionary<string, SimpleObjectPool<GameObject>> objectPool = new Dictionary<string, SimpleObjectPool<GameObject>>();

    [HideInInspector]
    public List<string> singleObstaclePoolList = new List<string>();
    [HideInInspector]
    public List<string> groupObstaclePoolList = new List<string>();
    [HideInInspector]
    public List<string> bonusObstaclePoolList = new List<string>();
    [HideInInspector]
    public List<string> levelObstaclePoolList = new List<string>();

    void Awake()
    {
        // Prefill sizes are 1000 cubes, 20 sections, 5 of each ground, obstacle, group and bonus
        // prefab, 50 of each level obstacle and 50 diamonds, all instantiated during Awake.
        MakeCubesPool(cubeObj.name, cubeObj, cubeParent, 1000);
        MakeCubesPool(sectionObj.name, sectionObj, sectionParent, 20);

        MakeCubesPool(groundObj.name, groundObj, groundParent, 5);
        MakeCubesPool(ground_levelObj.name, ground_levelObj, groundParent, 5);

        foreach (var item in obstacleObj)
        {
            MakeCubesPool(item.name, item, obstacleParent, 5);
            singleObstaclePoolList.Add(item.name);
        }

        foreach (var item in obstacleGroupObj)
        {
            MakeCubesPool(item.name, item, obstacleParent, 5);
            groupObstaclePoolList.Add(item.name);
        }

        foreach (var item in bonusObj)
        {
            MakeCubesPool(item.name, item, obstacleParent, 5);
            bonusObstaclePoolList.Add(item.name);
        }

        foreach (var item in levelObstaclesObj)
        {
            MakeCubesPool(item.name, item, obstacleParent, 50);
            levelObstaclePoolList.Add(item.name);
        }

        MakeCubesPool(diamondObj.name, diamondObj, diamondParent, 50);
    }

    void Update()
    {
    }


    private void MakeCubesPool(string key, GameObject obj, Transform parent, int num)
    {

        SimpleObjectPool<GameObject> simpleObjectPool = new SimpleObjectPool<GameObject>
        (
            () =>
            {
                var t = GameObject.Instantiate(obj);
                t.SetActive(false);
                t.transform.parent = parent;
                // Renaming removes the "(Clone)" suffix that Instantiate adds, so each instance's
                // name equals its pool key.
                t.name = obj.name;
                return t;
            },
            (_obj) => { _obj.SetActive(false); },
            num
        );
        // Two prefabs with the same name make Dictionary.Add throw an ArgumentException, which
        // stops the rest of Awake.
        objectPool.Add(key, simpleObjectPool);
    }

    public SimpleObjectPool<GameObject> GetPool(string poolName)
    {
        // An unknown name logs an error and returns null, so callers must check the result.
        if (!objectPool.ContainsKey(poolName))
        {
            Debug.LogError("no such pool,check the prefab name:" + poolName);
            return null;
        }
        return objectPool[poolName];
    }
}
