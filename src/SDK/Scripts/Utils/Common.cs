/*
 * Static utilities: SafeCall runs a delegate and swallows its exceptions, and a locked queue lets
 * other threads hand work to whatever code calls SendMessageByMainThread.
 */
using System;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace SDK.Scripts.Utils
{
	public class Common
	{
		public delegate void SafeFunc ();

		public delegate void ThreadFunc ();

		private static DateTime _start = DateTime.Now;

		private readonly static object threadLock = new object ();

		private static Queue<ThreadFunc> qThreadFunc = new Queue<ThreadFunc> ();

		/// <summary>
		/// Milliseconds since the class was first initialized, truncated to int.
		/// </summary>
		public static int Tick {
			get {
				return (int)(DateTime.Now - _start).TotalMilliseconds;
			}
		}

		public static string GetFunctionName (string con = "")
		{
			StringBuilder name = new StringBuilder ();
			// The trace is taken inside the lambda, so frame 1 is normally SafeCall itself, which
			// selects the branch that appends the whole stack.
			SafeCall (() => {
				bool print = false;
				if (!print) {
					//存储堆栈方法的类
					System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace ();
					System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame (1);
					//存储方法的类
					MethodBase m = stackFrame.GetMethod ();
					string className = m.ReflectedType.Name;
					if (className.Equals ("Common") && m.Name.Equals ("SafeCall")) {
						name.Append ("堆栈:").Append (stackTrace.ToString ()).Append ("------>>").Append (con);
					} else {
						name.Append (className).Append (".").Append (m.Name).Append ("------>>").Append (con);
					}
				}
			});
			return name.ToString ();
		}

		/// <summary>
		/// Any exception from f is discarded; fError, if given, runs in its place with no access to
		/// that exception.
		/// </summary>
		public static void SafeCall (SafeFunc f, SafeFunc  fError = null)
		{
			try {
				if (f != null) {
					f ();
				}
			} catch (Exception) {
				if (fError != null) {
					fError ();
				}
			}
		}

		public static void ChildThreadCall (ThreadFunc f)
		{
			lock (threadLock) {
				qThreadFunc.Enqueue (f);
			}
		}

		public static void SendMessageByMainThread ()
		{
			lock (threadLock) {
				int top = 0;
				// Runs at most five queued functions per call, e.g. twelve queued functions need
				// three calls (5, 5, 2). Null entries use up a slot, and the lock is held while
				// the functions run.
				while (qThreadFunc.Count > 0 && top < 5) {
					top++;
					ThreadFunc func = qThreadFunc.Dequeue ();
					if (func != null) {
						func ();
					}
				}
			}
		}
	}
}
