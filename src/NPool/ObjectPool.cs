/*
 * Defines SimpleObjectPool, a Pool that fills its stack up front from a delegate factory and runs
 * an optional reset action on each object as it comes back.
 */
using System;
using NPool;

namespace NPool
{
    public class PoolInterfaces<T>
    {

    }
}


// Simple version of object pool
public class SimpleObjectPool<T> : Pool<T> {

    private readonly Action<T> resetAction;

    public SimpleObjectPool(Func<T> factoryMethod, Action<T> resetMethod = null, int initCount = 100) {
        maxCount = initCount;
        mFactory = new ObjectFactory<T>(factoryMethod);

        resetAction = resetMethod;

        for (int i = 0; i < maxCount; i++) {
            mCacheStack.Push(mFactory.create());
        }
    }

    /// <summary>
    /// Pushes every returned object without comparing against maxCount, so the stack can grow past
    /// its prefilled size.
    /// </summary>
    public override bool Recycle(T obj) {
        if (resetAction != null) {
            resetAction(obj);
        }
        mCacheStack.Push(obj);
        return true;
    }
}
