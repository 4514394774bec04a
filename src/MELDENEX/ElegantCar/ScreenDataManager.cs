/*
 * Keeps the parking board in step with the saved slot list and places cars on it. A queue of empty
 * slot indexes, built from the saved list on first access, is the source of free places.
 * ProduceCar, BuyCar, ProduceMysteryBox and the gift-car path dequeue an index and use the
 * PackingSquare at that position in packingSquaresList. ChangeParkList, AddParkingPlace and
 * CyclePark put indexes back or remove them. Every return through EnqueueParkingList also tries to
 * place pending gift cars, mystery ones before lucky ones.
 */
using System;
using System.Collections.Generic;
using G_Engine;
using SCREEN.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MELDENEX.ElegantCar
{
	public class ScreenDataManager
	{
		/// <summary>
		/// The last car that counted as new in ChangeParkList.
		/// </summary>
		public CarType mNewCar;
		public CarType needUpgradeCarType;
		/// <summary>
		/// Indexed by slot index. Every index taken from the queue is used on this list, so it must
		/// hold one square per slot.
		/// </summary>
		public List<PackingSquare> packingSquaresList = new List<PackingSquare>();

		public const int mysteryBoxTime = 60;

		private static ScreenDataManager _instance;

		/// <summary>
		/// 这里是有序的：需要方便检索
		/// </summary>
		private Queue<int> emptyParkingList;



		public Dictionary<CarType, CarItem> carItemDic;

		/// <summary>
		/// The slot that BuyCar reserves for the upgrade popup; -1 until set. That slot has already
		/// been taken out of the empty queue.
		/// </summary>
		public int needUpgradeCarIndex = -1;

		private ScreenDataManager()
		{
			InitData();
		}

		public static ScreenDataManager Instance
		{
			get { return _instance ?? (_instance = new ScreenDataManager()); }
		}

		private void InitData()
		{
			// Built once from the saved slot list at first access. Value 0 marks an empty slot,
			// and empty slots are queued in index order. Waiting gift cars are produced by
			// FrontScreen.InitUI once the squares exist.
			emptyParkingList = new Queue<int>();

			for (int i = 0; i < PlayerInfoManager.Instance.playerInfo.parkingList.Count; i++)
			{
				if (PlayerInfoManager.Instance.playerInfo.parkingList[i] == CarType.Null)
				{
					emptyParkingList.Enqueue(i);
				}
			}
		}

		/// <summary>
		/// Adds the produce value of the model in each occupied slot, and empty slots add nothing.
		/// Two slots holding a car with produce P plus one empty slot give 2P.
		/// </summary>
		public BigInt ProduceCoinsPerSecond()
		{
			BigInt produceCoinsPerSecond = new BigInt(0);
			var parkingList = PlayerInfoManager.Instance.playerInfo.parkingList;

			for (int i = 0; i < parkingList.Count; i++)
			{
				if (parkingList[i] == CarType.Null)
					continue;

				var model = Cars.CarsModelData[parkingList[i]];
				produceCoinsPerSecond += model.produce;
			}

			return produceCoinsPerSecond;
		}

		public void ChangeParkList(int index, CarType car)
		{
			// Evaluated before the player info changes. A car whose enum value is greater than
			// currentLevel counts as new, for example value 7 at level 6.
			bool isNewCar = (int) car > PlayerInfoManager.Instance.playerInfo.currentLevel;
			PlayerInfoManager.Instance.ChangeParkList(index, car);
			if (car == CarType.Null)
			{
				// A cleared slot goes back to the queue, which may hand it straight to a pending
				// gift car.
				EnqueueParkingList(index);
			}
			else if (emptyParkingList.Contains(index))
			{
				try
				{
					// Rotates the queue once, dropping the filled index and keeping the rest in
					// order: with no gift cars pending, [2, 5, 7] with index 5 becomes [2, 7].
					// Each index is re-added through EnqueueParkingList, so every step also tries
					// to place gift cars.
					var count = emptyParkingList.Count;
					for (int i = 0; i < count; i++)
					{
						if (emptyParkingList.Count < 0)
						{
							break;
						}
						//清理队列
						var queuedIndex = emptyParkingList.Dequeue();
						if (queuedIndex != index)
						{
							EnqueueParkingList(queuedIndex);
						}
					}
				}
				catch
				{
					Debug.LogError("emptyParkingList.Dequeue()");
				}

			}

			//播放动效
			if (isNewCar)
			{
				mNewCar = car;
				CarsManager.Instance.ChangeShowCar(mNewCar);
				CarsManager.Instance.Show3DModelEffects();
				ScreenManager.Instance.QueuePopup(Screens.NewCarCelebrationPopup, true);

				if (mNewCar == CarType.Car_Level6)
				{
					G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowLuckyBoxEventName, true);
				}
			}
		}



		public int RandomCarType()
		{
			// Returns the giftCarLevel of the model for currentLevel, so the result depends only
			// on the player's level.
			return Cars.CarsModelData[(CarType)PlayerInfoManager.Instance.playerInfo.currentLevel].giftCarLevel;
		}


		public int GetNewParkIndex()
		{
			// Returns -1 when no slot is free. A caller that takes an index but places nothing
			// must return it through EnqueueParkingList, as ProduceCar and BuyCar do.
			if (emptyParkingList.Count <= 0)
			{
				return -1;
			}
			Debug.Log("Dequeue:" + emptyParkingList.Peek());
			return emptyParkingList.Dequeue();
		}

		/// <summary>
		/// 生产车总方法
		/// </summary>
		public void ProduceCar()
		{
			// Before the tutorial is finished, nothing is produced and no slot is taken.
			if (!PlayerInfoManager.Instance.playerInfo.hasFinishedToturial)
			{
				return;
			}
			var index = GetNewParkIndex();
			if (index != -1)
			{
				//优先出车
				if (CheckAnyCars())
				{
					// The place goes back to the queue, where the waiting gift cars take it.
					EnqueueParkingList(index);
					return;
				}

				packingSquaresList[index].ProduceCar(RandomCarType(), true, CarBoxType.Red);
				AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.BuyCarClick);
			}
		}
		/// <summary>
		/// 直接购买车
		/// </summary>
		/// <param name="type"></param>
		/// <param name="index"></param>
		public void ProduceCar(CarType type, int index)
		{
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.BuyCarClick);
			packingSquaresList[index].ProduceCar((int)type, false, CarBoxType.Red);
		}
		/// <summary>
		/// 生产车 购买车
		/// </summary>
		/// <param name="type"></param>
		/// <param name="showTips"></param>
		public void BuyCar(CarType type, bool showTips = false)
		{
			// The slot is taken before the purchase is paid for; if the player-info BuyCar fails,
			// the slot goes back to the queue at the end.
			var index = GetNewParkIndex();
			if (index == -1)
			{
				ScreenManager.Instance.ShowTips("No More Parking Places");
				Debug.Log("no parking place!");
				return;
			}
			if (PlayerInfoManager.Instance.BuyCar(type))
			{
				if (showTips)
				{
					ScreenManager.Instance.ShowTips("Purchase Successfully");
				}
				// An upgrade keeps the slot reserved for the popup and restarts the purchase
				// count. A normal purchase places the car at once and adds to the count.
				if (CheckedIsUpgrade(type))
				{
					needUpgradeCarType = type;
					needUpgradeCarIndex = index;
					ScreenManager.Instance.QueuePopup(Screens.UpgradeCarPopup, true);
					PlayerInfoManager.Instance.playerInfo.buyTimesForUpgrade = 0;
				}
				else
				{
					ProduceCar(type, index);
					PlayerInfoManager.Instance.AddBuyTimesForUpgrade();
				}
				G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnRefreshCarPriceEventName, (int)type);
			}
			else
			{
				EnqueueParkingList(index);
			}
		}

		/// <summary>
		/// 生产神秘盒子
		/// </summary>
		public void ProduceMysteryBox()
		{
			// Once mysteryLimitTimes is used up, no box is made and no slot is taken.
			if (PlayerInfoManager.Instance.playerInfo.mysteryLimitTimes <= 0)
			{
				return;
			}

			var index = GetNewParkIndex();
			if (index == -1)
			{
				return;
			}
			packingSquaresList[index].ProduceMysteryBox();
		}

		private bool CheckedIsUpgrade(CarType type)
		{
			// Needs 15 or more purchases since the last upgrade and a car more than four levels
			// below the player. At currentLevel 10, type 5 qualifies (6 > 5) and type 6 does not.
			if (PlayerInfoManager.Instance.playerInfo.buyTimesForUpgrade >= 15
			    && PlayerInfoManager.Instance.playerInfo.currentLevel - 4 > (int)type)
			{
				return true;
			}
			return false;
		}

		public CarType GetUpgradeCars(CarType type)
		{
			//上一辆车定义为5级（玩家为9级）
			int rangeLevel = PlayerInfoManager.Instance.playerInfo.currentLevel - 4 - (int) type;
			rangeLevel = rangeLevel > 4 ? 4 : rangeLevel;
			// The float version of Random.Range includes both ends, so CeilToInt gives a step of 1
			// to rangeLevel. At currentLevel 12 and type 5, rangeLevel is 3 and the result is type
			// 6, 7 or 8; a raw range above 4 is capped at 4. If CheckedIsUpgrade passed for the
			// same type, rangeLevel is at least 1.
			float random = Random.Range(0.001f, rangeLevel);
			return (CarType) ((int) type + Mathf.CeilToInt(random));
		}

		public void AddParkingPlace(int index)
		{
			EnqueueParkingList(index);
		}

		/// <summary>
		/// 出车动画隔离
		/// </summary>
		/// <returns></returns>
		public bool CanShowProduceAnimation()
		{
			return ScreenManager.Instance.HasPopups();
		}

		#region 发送礼物车

		/// <summary>
		/// 发送初级礼物车（满意度）
		/// </summary>
		public void BonusGiftCars()
		{
			// The car is first counted as pending, so it still arrives later if no slot is free
			// now.
			PlayerInfoManager.Instance.AddLuckyCars();

			//直接出车
			ProduceGiftCars();
		}

		/// <summary>
		/// 发送中级礼物车（美满）
		/// </summary>
		public void BonusMysteryCars()
		{
			PlayerInfoManager.Instance.AddMysteryCars();
			//直接出车
			ProduceGiftCars();
		}

		/// <summary>
		/// 是否有礼物车需要出
		/// </summary>
		/// <returns></returns>
		public bool CheckAnyCars()
		{
			if (PlayerInfoManager.Instance.playerInfo.luckyCars > 0
			    || PlayerInfoManager.Instance.playerInfo.mysteryCars > 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 检查并且出车 
		/// </summary>
		public void ProduceGiftCars()
		{
			//满意度+车位（美满）
			if (!CheckAnyCars()) return;
			int carType = -1;
			CarBoxType boxType = CarBoxType.Red;

			//优先出美满
			if (PlayerInfoManager.Instance.playerInfo.mysteryCars > 0)
			{
				// Mystery cars come out first, two levels above the gift car for currentLevel and
				// in yellow boxes. Lucky cars, one level above and in green boxes, are placed only
				// in a call where no mystery car is pending. With giftCarLevel 4, mystery cars are
				// type 6 and lucky cars type 5.
				carType = Cars.CarsModelData[(CarType) PlayerInfoManager.Instance.playerInfo.currentLevel].giftCarLevel;
				carType += 2;
				boxType = CarBoxType.Yellow;
				while (PlayerInfoManager.Instance.playerInfo.mysteryCars > 0)
				{
					//有多余车位就优先出车
					var index = GetNewParkIndex();
					// The pending count drops only when a slot was found; otherwise the remaining
					// cars wait for the next enqueue.
					if (index != -1)
					{
						PlayerInfoManager.Instance.DecreaseMysteryCars();
						packingSquaresList[index].ProduceCar(carType, true, boxType);
					}
					else
					{
						break;
					}

				}
			}
			else if (PlayerInfoManager.Instance.playerInfo.luckyCars > 0)
			{
				carType = Cars.CarsModelData[(CarType) PlayerInfoManager.Instance.playerInfo.currentLevel].giftCarLevel;
				carType += 1;
				boxType = CarBoxType.Green;
				while (PlayerInfoManager.Instance.playerInfo.luckyCars > 0)
				{
					//有多余车位就优先出车
					var index = GetNewParkIndex();
					if (index != -1)
					{
						PlayerInfoManager.Instance.DecreaseLuckyCars();
						packingSquaresList[index].ProduceCar(carType, true, boxType);
					}
					else
					{
						break;
					}
				}
			}
		}

		#endregion
		/// <summary>
		/// The class is not a MonoBehaviour, so Unity never calls this method. It clears the square
		/// list and car dictionary and drops ad callbacks only when code calls it.
		/// </summary>
		public void OnDestroy()
		{
			if (carItemDic != null)
				carItemDic.Clear();
			if (packingSquaresList != null)
				packingSquaresList.Clear();
			AdsManager.Instance.ClearEventBack();
		}

		public void EnqueueParkingList(int index)
		{
			Debug.Log("Enqueue:" + index);
			// ProduceGiftCars runs after every enqueue, so the index just added may be dequeued
			// again before this method returns.
			emptyParkingList.Enqueue(index);
			ProduceGiftCars();
		}

		internal void CyclePark(int index)
		{
			EnqueueParkingList(index);
		}
	}
}
