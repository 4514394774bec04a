/*
 * Gives data classes a shallow copy through MemberwiseClone and a deep copy through ObjectCopy,
 * each taken under an instance lock. Shallow copies share that same lock object.
 */
using System;

[Serializable]
public class IDataModel
{
    private readonly object locker = new object();


    /// <summary>
    /// 浅拷贝
    /// </summary>
    /// <returns></returns>
    public T Copy<T>() where T : class
    {
        lock (locker)
        {
            return this.MemberwiseClone() as T;
        }
    }


    /// <summary>
    /// 深拷贝
    /// </summary>
    /// <returns></returns>
    public T Clone<T>() where T : class
    {
        lock (locker)
        {
            T new_object = ObjectCopy.ToObjectCopy(this as T);
            return new_object;
        }
    }
}
