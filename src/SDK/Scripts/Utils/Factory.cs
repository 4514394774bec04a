/*
 * Creates instances through reflection; lookups by type name log their errors and return null
 * instead of throwing.
 */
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
			return Create<T> (typeName, null);
		}

		/// <summary>
		/// Type.GetType throws for an unknown name, and that error is logged and yields null. Any
		/// other failure, such as no matching constructor or a type that cannot be cast to T, is
		/// also logged and yields null. args of null selects the parameterless constructor.
		/// </summary>
		public static T Create<T> (string typeName, object[] args) where T : class
		{
			T t = null;
			try {
				return (T)Activator.CreateInstance (Type.GetType (typeName, true), args);
			} catch (TypeLoadException ex) {
				Debuger.LogError ("load type error " + typeName + " ==> " + ex.Message);
			} catch (Exception ex) {
				Debuger.LogError ("type error " + ex.Message);
				return t;
			}
			return t;
		}

		/// <summary>
		/// Matches only direct subclasses of T by simple name, and skips assemblies whose types
		/// cannot be loaded.
		/// </summary>
		private static T _Create<T> (string typeName) where T : class
		{
			T t = null;
			System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies ();
			for (int i = 0; i < assemblies.Length; i++) {
				System.Reflection.Assembly assembly = assemblies [i];
				try {
					Type[] types = assembly.GetTypes ();
					for (int j = 0; j < types.Length; j++) {
						Type type = types [j];
						if (type.BaseType == typeof(T) && type.Name == typeName) {
							return (T)Activator.CreateInstance (type);
						}
					}
				} catch {
				}
			}
			return t;
		}
	}
}
