/*
 * Tracks parking-level progress for the saved player. AddXP adds experience and compares it with
 * the threshold for the current level in a static table of 30 rows. When the threshold is reached,
 * it resets XP, raises the level and queues the level popup; up to level 9 it also adds an empty
 * parking slot through ScreenDataManager. Every call then refreshes the progress display, may
 * count a combine, and opens the lucky box when the combine counter reaches 12. The static
 * constructor fills the table once, and the manager is a singleton created on first access.
 */
using System.Collections.Generic;
using G_Engine;
using SCREEN.UI;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
	public class ParkingLevelManager
	{
		/// <summary>
		/// Created on first read of Instance; the private constructor keeps other code from
		/// creating a second one.
		/// </summary>
		private static ParkingLevelManager _instance;
		/// <summary>
		/// Ordered table in which the row for level L sits at index L - 1, and AddXP reads it
		/// through that offset. The list is public and can be changed, so any edit to it changes
		/// the level thresholds.
		/// </summary>
		public static List<ParkingLevelData> parkingLevelDic;
		/// <summary>
		/// The exact value of combineTimes that opens the lucky box; AddXP resets the counter to 0
		/// when it matches.
		/// </summary>
		private const int luckyBoxTimes = 12;

		/// <summary>
		/// When false, AddXP still adds XP and can still raise the level, but it skips counting a
		/// combine.
		/// </summary>
		public bool canCountCombineTimes = true;

		private ParkingLevelManager()
		{
		}

		public static ParkingLevelManager Instance
		{
			get { return _instance ?? (_instance = new ParkingLevelManager()); }
		}

		public void AddXP(int xp)
		{
			PlayerInfoManager.Instance.playerInfo.XP += xp;

			// The guard stops at the last row: on level 30, the test 30 < 30 fails before the
			// index is read, so row 30's experience of 0 never acts as a threshold. Example: on
			// level 1 with 4 XP, adding 3 gives 7, which meets index 0's threshold of 6, so the
			// level-up runs.
			if (PlayerInfoManager.Instance.playerInfo.parkingLevel < parkingLevelDic.Count
			    && PlayerInfoManager.Instance.playerInfo.XP >=
			    parkingLevelDic[PlayerInfoManager.Instance.playerInfo.parkingLevel - 1].experience)
			{
				// The counter restarts at zero instead of carrying the surplus. On level 2 with 10
				// XP, adding 5 gives 15 against a threshold of 12, and the player reaches level 3
				// with 0 XP. A single call raises the level at most once, however large xp is.
				PlayerInfoManager.Instance.playerInfo.XP = 0;
				PlayerInfoManager.Instance.playerInfo.parkingLevel++;
				ScreenManager.Instance.QueuePopup(Screens.NewParkingLevelPopup);
				// Only level-ups that end on level 9 or lower add a slot, which matches
				// parkingBonus being 1 for entries 1 to 9. A new slot starts empty; the board is
				// rebuilt with its square before it goes into the empty-slot queue, where waiting
				// gift cars may take it at once.
				if (PlayerInfoManager.Instance.playerInfo.parkingLevel <= 9)
				{
					PlayerInfoManager.Instance.playerInfo.parkingList.Add(CarType.Null);
					G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshParkingNumEventName);
					ScreenDataManager.Instance.AddParkingPlace(PlayerInfoManager.Instance.playerInfo.parkingList.Count -
					                                           1);
					PlayerInfoManager.Instance.SaveData();
					GEventsManager.Instance.UpgrateParkingCarSuccessEvent.Reset();
					GEventsManager.Instance.UpgrateParkingCarFailedEvent.Reset();
				}
			}

			// Sent on every call, whether or not the level changed, so the progress display
			// follows each XP gain.
			G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshParkingProgressEventName);

			if (canCountCombineTimes)
			{
				PlayerInfoManager.Instance.AddCombineTiems();
			}

			// Checked after the combine count may have changed. Only an exact match with
			// luckyBoxTimes fires the event, and the reset to 0 starts the next round of 12.
			if (CheckIsShowLuckyBox())
			{
				PlayerInfoManager.Instance.playerInfo.combineTimes = 0;
				G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowLuckyBoxEventName, true);
			}
		}

		private bool CheckIsShowLuckyBox()
		{
			if (PlayerInfoManager.Instance.playerInfo.combineTimes == luckyBoxTimes)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Fills the table once, before the class is first used. Rows are listed in level order,
		/// and experience is the XP needed to leave that level. The coin bonuses of the later rows
		/// are built by multiplying a BigInt by a float factor.
		/// </summary>
		static ParkingLevelManager()
		{
			parkingLevelDic = new List<ParkingLevelData>
			{
				new ParkingLevelData()
				{
					level = 1, experience = 6, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 0
				},
				new ParkingLevelData()
				{
					level = 2, experience = 12, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 0
				},
				new ParkingLevelData()
				{
					level = 3, experience = 24, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 4, experience = 36, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 0
				},
				new ParkingLevelData()
				{
					level = 5, experience = 80, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 6, experience = 130, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 0
				},
				new ParkingLevelData()
				{
					level = 7, experience = 200, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 0
				},
				new ParkingLevelData()
				{
					level = 8, experience = 300, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 9, experience = 390, parkingBonus = 1,
					coinBonus = new BigInt(), diamondBonus = 0
				},
				new ParkingLevelData()
				{
					level = 10, experience = 430, parkingBonus = 0,
					coinBonus = new BigInt(), diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 11, experience = 520, parkingBonus = 0,
					coinBonus = new BigInt(1310000) , diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 12, experience = 680, parkingBonus = 0,
					coinBonus = new BigInt(4180000) , diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 13, experience = 770, parkingBonus = 0,
					coinBonus = new BigInt(13790000) , diamondBonus = 3
				},
				new ParkingLevelData()
				{
					level = 14, experience = 980, parkingBonus = 0,
					coinBonus = new BigInt(41940000) , diamondBonus = 4
				},
				new ParkingLevelData()
				{
					level = 15, experience = 1210, parkingBonus = 0,
					coinBonus = new BigInt(146790000) , diamondBonus = 4
				},
				new ParkingLevelData()
				{
					level = 16, experience = 1470, parkingBonus = 0,
					coinBonus = new BigInt(528440000) , diamondBonus = 4
				},
				new ParkingLevelData()
				{
					level = 17, experience = 1750, parkingBonus = 0,
					coinBonus = new BigInt(1902000000) , diamondBonus = 4
				},
				new ParkingLevelData()
				{
					level = 18, experience = 2060, parkingBonus = 0,
					coinBonus = new BigInt(5036) *1000000f, diamondBonus = 4
				},
				new ParkingLevelData()
				{
					level = 19, experience = 2390, parkingBonus = 0,
					coinBonus = new BigInt(14100)*1000000f, diamondBonus = 5
				},
				new ParkingLevelData()
				{
					level = 20, experience = 2750, parkingBonus = 0,
					coinBonus = new BigInt(39480)*1000000f, diamondBonus = 5
				},
				new ParkingLevelData()
				{
					level = 21, experience = 3130, parkingBonus = 0,
					coinBonus = new BigInt(118439)*1000000f, diamondBonus = 5
				},
				new ParkingLevelData()
				{
					level = 22, experience = 3540, parkingBonus = 0,
					coinBonus = new BigInt(318207)*1000000f, diamondBonus = 5
				},
				new ParkingLevelData()
				{
					level = 23, experience = 3970, parkingBonus = 0,
					coinBonus = new BigInt(1018000)*1000000f, diamondBonus = 5
				},
				new ParkingLevelData()
				{
					level = 24, experience = 4430, parkingBonus = 0,
					coinBonus = new BigInt(3360000)*1000000f, diamondBonus = 5
				},
				new ParkingLevelData()
				{
					level = 25, experience = 4910, parkingBonus = 0,
					coinBonus = new BigInt(11425000)*1000000f, diamondBonus = 10
				},
				new ParkingLevelData()
				{
					level = 26, experience = 5420, parkingBonus = 0,
					coinBonus = new BigInt(38845000)*1000000f, diamondBonus = 10
				},
				new ParkingLevelData()
				{
					level = 27, experience = 6370, parkingBonus = 0,
					coinBonus = new BigInt(89641000)*1000000f, diamondBonus = 10
				},
				new ParkingLevelData()
				{
					level = 28, experience = 7420, parkingBonus = 0,
					coinBonus = new BigInt(286853000)*1000000f, diamondBonus = 10
				},
				new ParkingLevelData()
				{
					level = 29, experience = 8470, parkingBonus = 0,
					coinBonus = new BigInt(717132000)*1000000f, diamondBonus = 10
				},
				new ParkingLevelData()
				{
					level = 30, experience = 0, parkingBonus = 0,
					coinBonus = new BigInt(150600000) * 10000000f, diamondBonus = 20
				},
			};
		}
	}

	/// <summary>
	/// One row of the parking-level table. AddXP reads only experience, and it finds the row by its
	/// position in the list, not by the level field.
	/// </summary>
	public class ParkingLevelData
	{
		public int level;
		public int experience;
		public int parkingBonus;
		public BigInt coinBonus;
		public int diamondBonus;
	}
}
