/*
 * Wraps a delegate as an IObjectFactory, so each create call runs the delegate once and returns
 * its result.
 */
using UnityEngine;
using System;

namespace NPool
{
    public class ObjectFactory<T> : IObjectFactory<T>
    {

        protected Func<T> mFactoryMethod;

        public ObjectFactory(Func<T> func)
        {
            mFactoryMethod = func;
        }

        public T create()
        {
            return mFactoryMethod();
        }
    }
}
