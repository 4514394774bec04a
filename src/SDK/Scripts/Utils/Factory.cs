using System;

namespace SDK.Scripts.Utils
{
	public static class Factory
	{
		public static T Create<T> ()
		{
			return Activator.CreateInstance<T> ();
		}

		public static T Create<T> (string typeName) where T : class
		{
			return Create<T> (typeName, (object[])null);
		}

		public static T Create<T> (string typeName, object[] args) where T : class
		{
			T t = (T)((object)null);
			try {
				return (T)((object)Activator.CreateInstance (Type.GetType (typeName, true), args));
			} catch (TypeLoadException ex) {
				Debuger.LogError ("load type error " + typeName + " ==> " + ex.Message);
			} catch (Exception ex2) {
				Debuger.LogError ("type error " + ex2.Message);
				return t;
			}
			return t;
		}

		private static T _Create<T> (string typeName) where T : class
		{
			T t = (T)((object)null);
			System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies ();
			System.Reflection.Assembly[] array = assemblies;
			for (int i = 0; i < array.Length; i++) {
				System.Reflection.Assembly assembly = array [i];
				try {
					Type[] types = assembly.GetTypes ();
					Type[] array2 = types;
					for (int j = 0; j < array2.Length; j++) {
						Type type = array2 [j];
						if (type.BaseType == typeof(T) && type.Name == typeName) {
							return (T)((object)Activator.CreateInstance (type));
						}
					}
				} catch {
				}
			}
			return t;
		}
	}
}
