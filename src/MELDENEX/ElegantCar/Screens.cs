/*
 * Names of the screens and popups that are passed to ScreenManager; in this code,
 * ParkingLevelManager, ScreenDataManager and QuitGamePopupp use some of them.
 */
namespace MELDENEX.ElegantCar
{
	/// <summary>
	/// Each value equals its field name. The fields are static but not readonly, so any code can
	/// reassign them.
	/// </summary>
	public class Screens
	{
		public static string FrontScreen = "FrontScreen";

		public static string SettingScreen = "SettingScreen";

		public static string NewCarCelebrationPopup = "NewCarCelebrationPopup";

		public static string ShopPopup = "ShopPopup";

		public static string CarPopup = "CarPopup";

		public static string RegisterPopup = "RegisterPopup";

		public static string DoubleProducePopup = "DoubleProducePopup";

		public static string OfflinePopup = "OfflinePopup";

		public static string InGameScreen = "InGameScreen";

		public static string NewParkingLevelPopup = "NewParkingLevelPopup";

		public static string ToturialPopup = "ToturialPopup";

		public static string QuitGamePopup = "QuitGamePopup";

		public static string UpgradeCarPopup = "UpgradeCarPopup";

		public static string LuckyPopup = "LuckyPopup";

		public static string MysteryBoxPopup = "MysteryBoxPopup";
	}
}
