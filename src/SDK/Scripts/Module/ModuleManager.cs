/*
 * Creates one instance of every class that implements IModule in the loaded assemblies and looks
 * those instances up by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;

namespace SDK.Scripts.Module
{
	public class ModuleManager
	{
		private List<IModule> _moduleList = new List<IModule> ();

		public ModuleManager ()
		{
			// Scans every loaded assembly at construction, so each module class needs a public
			// parameterless constructor.
			var moduleTypes = AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => a.GetTypes ().Where (t => t.GetInterfaces ().Contains (typeof(IModule))));
			foreach (Type tp in moduleTypes) {
				if (tp.IsClass) {
					IModule module = Activator.CreateInstance (tp) as IModule;
					_moduleList.Add (module);
				}
			}
		}

		public T Module<T> ()
		{
			foreach (IModule m in _moduleList) {
				// Only the exact runtime type matches; asking for a base class or an interface
				// returns default(T), which is null for reference types.
				if (typeof(T) == m.GetType ()) {
					return (T)(object)m;
				}
			}
			return default(T);
		}
	}
}
