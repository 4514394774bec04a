using SimpleJson;
using SDK.Scripts.Plat;
using static SDK.Scripts.App.GameSDK;

namespace SDK.Scripts.Utils
{
	public class Util
	{
		/// <summary>
		/// 0 when the text is not a whole number.
		/// </summary>
		public static int string2int (string str)
		{
			int num;
			int.TryParse (str, out num);
			return num;
		}

		/// <summary>
		/// Opens url in the platform's web view at (x, y), w by h pixels; actionPopWebView with no data closes it.
		/// </summary>
		public static void DoWebView (string url, float x, float y, float w, float h)
		{
			string msg = SimpleJson.SimpleJson.SerializeObject (new JsonObject {
				["url"] = url, ["x"] = x, ["y"] = y, ["width"] = w, ["height"] = h
			});
			GamePlat.DoAction (platActionID.actionPopWebView, msg);
		}
	}
}
