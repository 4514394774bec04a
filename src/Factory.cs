/*
 * Builds objects either from a type parameter or from a type name string. The name-based overloads
 * resolve the name with Type.GetType and pass any constructor arguments on. A private helper
 * instead scans loaded assemblies for a class that derives directly from T.
 */
using System;
using System.Reflection;

public static class Factory
{
    /// <summary>
    /// create an instance of T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T Create<T>()
    {
        return Activator.CreateInstance<T>();
    }

    public static T Create<T>(string typeName) where T : class
    {
        return Create<T>(typeName, null);
    }

    public static T Create<T>(string typeName, object[] args) where T : class
    {
        // Any exception while resolving, constructing or casting is discarded, so callers get null
        // for an unknown name or a missing constructor.
        T t = default(T);

        try
        {
            t = (T)Activator.CreateInstance(Type.GetType(typeName, true), args);
            return t;
        }
        catch (TypeLoadException ee)
        {
            
        }
        catch (Exception ex)
        {
            
        }

        return t;
    }

    static T _Create<T>(string typeName) where T : class
    {
        T t = default(T);
        Assembly[] assems = AppDomain.CurrentDomain.GetAssemblies();

        foreach (var assem in assems)
        {
            try
            {
                Type[] types = assem.GetTypes();
                foreach (var type in types)
                {
                    // Only a direct base class of T matches, so deeper descendants are not found.
                    // Assemblies whose GetTypes throws are skipped.
                    if (type.BaseType == typeof(T))
                    {
                        if (type.Name == typeName)
                        {
                            t = (T)Activator.CreateInstance(type, null);
                            return t;
                        }

                    }

                }
            }
            catch { }
        }
        return t;
    }
}
