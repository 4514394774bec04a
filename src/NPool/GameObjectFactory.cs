using UnityEngine;

namespace NPool
{
    /// <summary>
    /// Wraps a prefab; the typed create casts the new GameObject, so T must be GameObject or the
    /// cast throws.
    /// </summary>
    public class GameObjectFactory<T> : IObjectFactory<T>
    {

        GameObject Obj;
        public GameObjectFactory(GameObject prefab)
        {
            Obj = prefab;
        }
        public GameObject create()
        {
            return GameObject.Instantiate(Obj);
        }

        T IObjectFactory<T>.create()
        {
            return (T)(object)create();
        }
    }
}
