/*
 * Declares the pool contract and a base Pool that keeps idle objects on a stack and hands them out
 * last in, first out, leaving filling and recycling to subclasses.
 */
using UnityEngine;

namespace NPool
{
    public interface Ipool<T>
    {
        bool Recycle(T obj);
        T Allocate();
        int mCount { get; }
    }


    /// <summary>
    /// Abstract class Pool
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Pool<T> : Ipool<T>
    {
        protected IObjectFactory<T> mFactory;

        public abstract bool Recycle(T obj);

        /// <summary>
        /// Counts only idle cached objects, not the ones handed out.
        /// </summary>
        public int mCount
        {
            get
            {
                return mCacheStack.Count;
            }
        }
        protected int maxCount = 100;
        protected System.Collections.Generic.Stack<T> mCacheStack = new System.Collections.Generic.Stack<T>();

        public virtual T Allocate()
        {
            // An empty stack makes a new object through the factory instead of failing.
            return mCacheStack.Count == 0 ? mFactory.create() : mCacheStack.Pop();
        }
    }
}
