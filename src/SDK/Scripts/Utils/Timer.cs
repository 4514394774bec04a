using System;

namespace SDK.Scripts.Utils
{
	public class Timer
	{
		/// <summary>
		/// Unix time, in seconds or milliseconds.
		/// </summary>
		public static long GetTimeStamp (bool isMillisecond)
		{
			TimeSpan ts = DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return isMillisecond ? (long)ts.TotalMilliseconds : (long)ts.TotalSeconds;
		}

		/// <summary>
		/// Runs func once after ms milliseconds, on a timer thread.
		/// </summary>
		public static System.Timers.Timer SetTimeOut (Action func, int ms)
		{
			System.Timers.Timer timer = new System.Timers.Timer (ms);
			timer.AutoReset = false;
			timer.Elapsed += (sender, e) => func ();
			timer.Start ();
			return timer;
		}
	}
}
