/*
 * Makes new instances of one prefab; the interface create casts the GameObject to T, which throws
 * InvalidCastException unless T is GameObject or a base type of it.
 */
using UnityEngine;

namespace NPool
{
    public class GameObjectFactory<T> : IObjectFactory<T>
    {

        GameObject mPrefab;
        public GameObjectFactory(GameObject prefab)
        {
            mPrefab = prefab;
        }
        public GameObject create()
        {
            return GameObject.Instantiate(mPrefab);
        }

        T IObjectFactory<T>.create()
        {
            return (T)(object)create();
        }
    }
}
