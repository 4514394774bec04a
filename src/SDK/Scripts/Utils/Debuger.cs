/*
 * Filters log messages by level and forwards those that pass to debugerEvent; with no subscriber,
 * nothing is output.
 */
using UnityEngine;

//打印工具
namespace SDK.Scripts.Utils
{
	public class Debuger
	{
		public delegate void DebugerDelegate (string methodName, object msg);

		/// <summary>
		/// Order matters: a message passes when the current level is at or above the message's own
		/// level, with error lowest and debug highest.
		/// </summary>
		public enum LogType
		{
			error,
			warning,
			info,
			debug
		}

		/** 设置打印等级*/
		private static LogType mLogType = LogType.info;

		/** 打印代理事件*/
		public static event DebugerDelegate debugerEvent = null;

		/** 设置打印等级*/
		public static void SetLogType (LogType type)
		{
			// e.g. SetLogType(LogType.warning) lets LogError and LogWarning through and drops Log
			// and LogDebug; the default, info, drops only LogDebug.
			mLogType = type;
		}

		/**调试打印*/
		public static void LogDebug (object msg)
		{
			Common.SafeCall (() => {
				// Exceptions thrown by handlers are swallowed by SafeCall.
				if (mLogType >= LogType.debug && debugerEvent != null) {
					debugerEvent ("logDebug", msg);
				}
			});
		}

		/** 打印*/
		public static void Log (object msg)
		{
			Common.SafeCall (() => {
				if (mLogType >= LogType.info && debugerEvent != null) {
					debugerEvent ("log", msg);
				}
			});
		}

		/** 警告打印*/
		public static void LogWarning (object msg)
		{
			Common.SafeCall (() => {
				if (mLogType >= LogType.warning && debugerEvent != null) {
					debugerEvent ("logWarning", msg);
				}
			});
		}

		/** 错误打印*/
		public static void LogError (object msg)
		{
			Common.SafeCall (() => {
				if (mLogType >= LogType.error && debugerEvent != null) {
					debugerEvent ("logError", msg);
				}
			});
		}
	}
}
