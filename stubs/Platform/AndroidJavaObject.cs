// Stands in for Unity's AndroidJavaObject/AndroidJavaClass: the one Java object reached is the activity, played by Platform.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public void Call (string methodName, params object[] args)
		{
			Platform.Call (methodName, args);
		}

		public T Call<T> (string methodName, params object[] args)
		{
			return (T)(object)Platform.Call (methodName, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className)
		{
		}

		// UnityPlayer.currentActivity
		public T GetStatic<T> (string fieldName)
		{
			return (T)(object)new AndroidJavaObject ();
		}
	}
}
