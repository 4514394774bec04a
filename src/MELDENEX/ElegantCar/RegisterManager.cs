/*
 * Holds the diamond gifts for seven sign-in days. It pays the gift for the current day count,
 * doubled on request, and then advances the day through PlayerInfoManager.
 */
using System.Collections.Generic;

namespace MELDENEX.ElegantCar
{
	public class RegisterManager
	{
		private List<int> registerGift;
		private static RegisterManager _instance;

		private RegisterManager()
		{
			registerGift = new List<int>()
			{
				20, 30, 40, 50, 60, 60, 100
			};
		}

		public static RegisterManager Instance
		{
			get { return _instance ?? (_instance = new RegisterManager()); }
		}

		public int RegisterDays
		{
			get { return PlayerInfoManager.Instance.playerInfo.registerDays; }
		}
		public bool PayoutGift(int day, bool isDouble = false)
		{
			// Indexed by days already claimed: RegisterDays 3 pays 50 diamonds, or 100 when
			// doubled.
			var product = registerGift[RegisterDays];

			if (isDouble)
			{
				PlayerInfoManager.Instance.AddDiamond(product*2);
			}
			else
			{
				PlayerInfoManager.Instance.AddDiamond(product);
			}

			PlayerInfoManager.Instance.UpdateRegisterDay();

			return true;
		}
	}
}
