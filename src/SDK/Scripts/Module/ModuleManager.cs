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
			var ary = AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => a.GetTypes ().Where (t => t.GetInterfaces ().Contains (typeof(IModule))));
			foreach (Type tp in ary) {
				if (tp.IsClass) {
					IModule obj = Activator.CreateInstance (tp) as IModule;
					_moduleList.Add (obj);
				}
			}
		}

		public T Module<T> ()
		{
			foreach (IModule m in _moduleList) {
				if (typeof(T) == m.GetType ()) {
					return (T)(object)m;
				}
			}
			return default(T);
		}
	}
}
