/*
 * Runs the main idle-merge screen: it lays out the parking grid, keeps the coin, diamond, level
 * and income readouts current, steps through the tutorial, and handles the settings panel,
 * quitting, selling cars and bonus animations. Start hooks handlers onto GEventsManager events, so
 * other code triggers refreshes such as InitUI rebuilding the grid when the parking count changes.
 * InitUI fills ScreenDataManager's packingSquaresList from the player's parkingList. While the
 * object is active, self-restarting coroutines produce a car every 20 seconds and, from level 6,
 * mystery boxes. enterTime lets a re-enable hand out a car at once.
 */
using UnityEngine;
using UnityEngine.UI;
using SCREEN.UI;
using DG.Tweening;
using G_Engine;
using System.Collections;
using FrameWork.Scripts.Module;
using SDK.Scripts.App;
using System;


namespace MELDENEX.ElegantCar
{
	public class FrontScreen : BaseScreen
	{
		public InputField levelInput;
		public Transform mMore;
		public Text mPersecondProduceText;
		public Text coinsNum;
		public Text diamondsNum;
		public Text parkingLevel;
		public Text gameLevel;
		public Text sellText;
		public Text doubleTimeLeft;
		public Text plusBonus;
		public Text plusBonusNum;
		public GameObject mDoubleTimeObj;
		public GameObject mLuckyBox;
		public ParticleSystem garbageEffects;
		public Text mCarQuickBuy;
		public GameObject mCarQBBG;
		public Image mCarQB;
		public Slider slider;
		public GameObject mParkingSquarePrefab;
		public Transform mGrid;
		/// <summary>
		/// Set in Awake and again in Start; OnEnable compares against it to decide whether to
		/// produce a car immediately.
		/// </summary>
		public float enterTime;
		public GameObject Toturial1;
		public GameObject Toturial2;
		public GameObject settingPopup;
		public GameObject soundOn;
		public GameObject soundOff;
		public GameObject garbageBox;
		public GameObject redPoint1;
		public GameObject redPoint2;
		public GameObject diamondsAnimation;
		public GameObject coinsAnimation;
		public GameObject toturialNotEnoughCoins;
		public GameObject jinBiEffects;
		public Image level_Sprite;
		public Image shop_Sprite;
		public Text totuial1Text;
		public Text totuial2Text;
		public Text totuial3Text;
		public Image mission_Sprite;
		public Image soundOn_Sprite;
		public Image soundOff_Sprite;
		public Image register_Sprite;
		public Image quit_Sprite;
		public Image doubleTips_Sprite;
		/// <summary>
		/// Kept so RefreshCoins can tell whether a coin pulse is still playing and not stack
		/// another on top.
		/// </summary>
		private Tween tweenScale;
		/// <summary>
		/// Holds the endless garbage-box pulse so OnGarbageBoxStopDrag can kill it.
		/// </summary>
		private Tween garbageTween;
		/// <summary>
		/// Y position of the first grid row; InitUI places each later row 150 units lower.
		/// </summary>
		private float startY = -100;
		private int i = 2;

		void Awake()
		{
			// OnEnable runs before Start, so the first enable measures from here.
			enterTime = Time.realtimeSinceStartup;
			// Physics.gravity is global, so this changes gravity for every scene, not just this
			// screen.
			Physics.gravity = new Vector3(0, -11, 0);
			Input.multiTouchEnabled = false;
		}

		void Start()
		{
			// Applies the saved mute setting before any sound plays on this screen.
			AudioManager.Instance.MuteAudioAll(PlayerInfoManager.Instance.MuteAll);
			enterTime = Time.realtimeSinceStartup;
			// Raising AddCoinsEvent runs OnClickStartGame, which reports the start and pushes the
			// in-game screen.
			GEventsManager.Instance.AddCoinsEvent.OnCallBackEventVoid += OnClickStartGame;
			GEventsManager.Instance.OnRefreshOwnCoinsEvent.OnCallBackEventVoid += RefreshCoins;
			GEventsManager.Instance.OnRefreshOwnDiamondsEvent.OnCallBackEventVoid += RefreshDiamonds;
			GEventsManager.Instance.OnRefreshParkingProgressEvent.OnCallBackEventVoid += RefreshParkingLevel;
			// A change in parking count rebuilds the whole grid through InitUI.
			GEventsManager.Instance.OnRefreshParkingNumEvent.OnCallBackEventVoid += InitUI;
			GEventsManager.Instance.OnFinishToturialEvent.OnCallBackEventVoid += OnFinishToturial;
			GEventsManager.Instance.OnGarbageEvent.OnCallBackEventVoid += OnGarbageBoxDrag;
			GEventsManager.Instance.OnStopGarbageEvent.OnCallBackEventInt += OnGarbageBoxStopDrag;
			GEventsManager.Instance.OnRefreshRedPointEvent.OnCallBackEventVoid += RefreshRedPoint;
			GEventsManager.Instance.OnShowCountLabelEvent.OnCallBackEventVoid += ShowCountLabels;
			GEventsManager.Instance.OnShowLuckyBoxEvent.OnCallBackEventBool += ShowLuckyBox;
			GEventsManager.Instance.OnShowBonusEvent.OnCallBackEventInt += ShowAnimation;
			InitUI();
			// Returning players whose LeaveTotalTime exceeds 2 * 60 get the offline popup;
			// otherwise lastLeftTime is restamped to now. New players get the tutorial popup
			// instead, queued with a 0.2 delay argument.
			if (PlayerInfoManager.Instance.playerInfo.hasShowLevelToturial)
			{
				if (TimeManager.Instance.LeaveTotalTime() > 2 * 60)
				{
					ScreenManager.Instance.QueuePopup(Screens.OfflinePopup, true);
				}
				else
				{
					PlayerInfoManager.Instance.playerInfo.lastLeftTime = TimeManager.Instance.DateTimeToStamp(DateTime.Now);
				}
			}
			else
			{
				ScreenManager.Instance.QueuePopup(Screens.ToturialPopup, false, 0.2f);
			}
			RefreshRedPoint();
			SetLanguageUI();
		}

		/// <summary>
		/// Sets the language UI.
		/// </summary>
		private void SetLanguageUI()
		{
			LanguageCtrl.instance.UIImages.GetSpriteByName(level_Sprite, UISpriteNameType.FrontScreen_level);
			LanguageCtrl.instance.UIImages.GetSpriteByName(shop_Sprite, UISpriteNameType.FrontScreen_shop);
			LanguageCtrl.instance.UIImages.GetSpriteByName(mission_Sprite, UISpriteNameType.FrontScreen_mission);
			LanguageCtrl.instance.UIImages.GetSpriteByName(soundOn_Sprite, UISpriteNameType.FrontScreen_soundOn);
			LanguageCtrl.instance.UIImages.GetSpriteByName(soundOff_Sprite, UISpriteNameType.FrontScreen_soundOff);
			LanguageCtrl.instance.UIImages.GetSpriteByName(register_Sprite, UISpriteNameType.FrontScreen_register);
			LanguageCtrl.instance.UIImages.GetSpriteByName(quit_Sprite, UISpriteNameType.FrontScreen_quit);
			// Fixed local positions, so moving these labels in the editor has no effect once this
			// runs.
			gameLevel.transform.localPosition = new Vector3(93.0f, -20.8f, 0);
			plusBonusNum.transform.localPosition = new Vector3(55.0f, -25.0f, 0);

			totuial1Text.text = "Click to Buy Cars";
			totuial2Text.text = "Merge them to get a new car";
			totuial3Text.text = "Try double income\n Grow faster";
			plusBonus.text = "Income";
		}

		void Update()
		{
			// Escape closes a popup while any is open and only falls through to the quit flow when
			// none are.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (ScreenManager.Instance.HasPopups())
				{
					ScreenManager.Instance.ClosePopup();
				}
				else
				{
					OnClickQuitGame();
				}
			}
		}

		/// <summary>
		/// Every Show re-reads coins, diamonds, parking level and game level, so values changed on
		/// other screens appear here.
		/// </summary>
		public override void Show()
		{
			base.Show();
			RefreshCoins();
			RefreshDiamonds();
			RefreshParkingLevel();
			gameLevel.text = PlayerInfoManager.Instance.playerInfo.gameLevel.ToString();
			if (!PlayerInfoManager.Instance.playerInfo.hasFinishedToturial)
			{
				Toturial1.SetActive(true);
			}
			ShowCountLabels();
		}

		void OnEnable()
		{
			// enterTime is not updated here, so after the first 20 seconds every re-enable
			// produces one car immediately. This makes up for the 20-second timer that restarts
			// below.
			if (Time.realtimeSinceStartup - enterTime >= 20.0f)
			{
				ScreenDataManager.Instance.ProduceCar();
			}
			if (PlayerInfoManager.Instance.playerInfo.currentLevel >= 6)
			{
				// Deactivating the GameObject stops these coroutines, which is why each enable
				// starts them again. Mystery boxes only start here at level 6 or above;
				// EventsFor6Grade covers reaching that level mid-session.
				StartCoroutine("ProduceMysteryBoxCroutine");
			}
			StartCoroutine("ProduceCarCroutine");
		}

		void OnDisable()
		{
			diamondsAnimation.SetActive(false);
			coinsAnimation.SetActive(false);
		}

		/// <summary>
		/// Instead of a while loop, each cycle waits 20 seconds, produces one car and then starts a
		/// fresh copy of itself.
		/// </summary>
		IEnumerator ProduceCarCroutine()
		{
			yield return new WaitForSeconds(20);
			ScreenDataManager.Instance.ProduceCar();
			StartCoroutine("ProduceCarCroutine");
		}

		/// <summary>
		/// Reads mysteryBoxTime on every cycle, so a changed interval applies from the next wait.
		/// </summary>
		IEnumerator ProduceMysteryBoxCroutine()
		{
			yield return new WaitForSeconds(ScreenDataManager.mysteryBoxTime);
			ScreenDataManager.Instance.ProduceMysteryBox();
			StartCoroutine("ProduceMysteryBoxCroutine");
		}

		/// <summary>
		/// Inits the UI.
		/// </summary>
		private void InitUI()
		{
			// Destroys the old squares back to front before clearing the shared list, so no stale
			// PackingSquare remains in it.
			for (int i = ScreenDataManager.Instance.packingSquaresList.Count - 1; i >= 0; i--)
			{
				Destroy(ScreenDataManager.Instance.packingSquaresList[i].gameObject);
			}
			ScreenDataManager.Instance.packingSquaresList.Clear();
			int squaresGap = 165;
			int lineGap = 720;
			int lieNum = 0;
			int hangNum = 0;
			// mod is the number of columns: up to 6 cars gives 2, 7 to 9 gives 3, and more than 9
			// gives 4.
			int mod = 2;
			int maxLine = 3;
			if (PlayerInfoManager.Instance.playerInfo.parkingList.Count > 6 && PlayerInfoManager.Instance.playerInfo.parkingList.Count <= 9)
			{
				mod = 3;
			}
			else if (PlayerInfoManager.Instance.playerInfo.parkingList.Count > 9)
			{
				mod = 4;
			}
			// Centres a row of mod squares in a 720-wide area whose left edge is at -360. For mod
			// 3: -360 + (720 - 495) / 2 = -248 (integer division), giving x = -248, -83 and 82.
			int startX = -360 + ((lineGap - squaresGap * mod) / 2);
			// lastLineNum is the count in a partly filled final row. Only row index 2 re-centres
			// on it, and startX is not reset afterwards, so any later rows keep that offset. For 8
			// cars with mod 3, row 2 starts at -360 + (720 - 330) / 2 = -165, giving x = -165 and
			// 0.
			int lastLineNum = (PlayerInfoManager.Instance.playerInfo.parkingList.Count) % mod;
			for (int i = 0; i < PlayerInfoManager.Instance.playerInfo.parkingList.Count; i++)
			{
				if (i != 0 && i % mod == 0)
				{
					hangNum++;
					lieNum = 0;
					if (hangNum == maxLine - 1 && lastLineNum != 0)
					{
						startX = -360 + ((lineGap - squaresGap * lastLineNum) / 2);
					}
				}
				CarType carType = PlayerInfoManager.Instance.playerInfo.parkingList[i];
				GameObject parkSquare = Instantiate(mParkingSquarePrefab);
				PackingSquare packingSquare = parkSquare.GetComponent<PackingSquare>();
				ScreenDataManager.Instance.packingSquaresList.Add(packingSquare);
				packingSquare.Init(carType, i);
				parkSquare.transform.SetParent(mGrid, false);
				RectTransform rect = parkSquare.GetComponent<RectTransform>();
				// lieNum++ uses the current column and then advances it, so columns run 0, 1, 2
				// within each row.
				rect.localPosition = new Vector3(startX + (lieNum++ * squaresGap), startY - (hangNum * 150), 0);
			}
			// Gift cars are produced after the rebuild, once packingSquaresList holds the new
			// squares.
			ScreenDataManager.Instance.ProduceGiftCars();
		}

		/// <summary>
		/// Refreshs the coins.
		/// </summary>
		public void RefreshCoins()
		{
			// The yoyo shrinks to 0.68 over 0.2 s and back, 0.4 s in total, and the text is set on
			// completion. A refresh during a pulse skips the new tween; the running pulse's
			// callback reads the latest coin total when it ends.
			if (tweenScale == null || !tweenScale.IsPlaying())
			{
				tweenScale = coinsNum.transform.DOScale(Vector3.one * 0.68f, 0.2f).SetLoops(2, LoopType.Yoyo);
				tweenScale.onComplete = () =>
				{
					coinsNum.text = PlayerInfoManager.Instance.playerInfo.mOwnCoins.GetShowNum();
				};
			}
			// The per-second income shown already includes the plusTimes multiplier.
			mPersecondProduceText.text = (ScreenDataManager.Instance.ProduceCoinsPerSecond() * PlayerInfoManager.Instance.playerInfo.plusTimes).GetShowNum() + "/s";
			CarType mLatestCarType;
			// Below level 6 the quick-buy button shows the level-1 car; from level 6 it shows the
			// recommended car.
			if (PlayerInfoManager.Instance.playerInfo.currentLevel < 6)
			{
				mLatestCarType = CarType.Car_Level1;
			}
			else
			{
				mLatestCarType = CarsManager.Instance.GetRecomendCar();
			}
			// The dim overlay mCarQBBG shows only when coins are below that car's price.
			if (PlayerInfoManager.Instance.playerInfo.mOwnCoins >= CarsManager.Instance.mLatestCarPrice[mLatestCarType])
			{
				mCarQBBG.SetActive(false);
			}
			else
			{
				mCarQBBG.SetActive(true);
			}
			mCarQuickBuy.text = CarsManager.Instance.mLatestCarPrice[mLatestCarType].GetShowNum();
			mCarQB.overrideSprite = CarsManager.Instance.GetCarSprite(mLatestCarType);
		}

		/// <summary>
		/// Refreshs the diamonds.
		/// </summary>
		public void RefreshDiamonds()
		{
			diamondsNum.text = PlayerInfoManager.Instance.playerInfo.ownDiamondNum.ToString();
		}

		/// <summary>
		/// Refreshs the parking level.
		/// </summary>
		public void RefreshParkingLevel()
		{
			parkingLevel.text = PlayerInfoManager.Instance.playerInfo.parkingLevel.ToString();
			// The fill is XP over the experience of entry parkingLevel - 1, so parkingLevel is
			// expected to be at least 1. For example, level 3 with 40 XP and entry 2 needing 200
			// gives 0.2. Once parkingLevel reaches the table size, the bar stays full.
			if (ParkingLevelManager.parkingLevelDic.Count > PlayerInfoManager.Instance.playerInfo.parkingLevel)
			{
				slider.value = ((float)PlayerInfoManager.Instance.playerInfo.XP) / ParkingLevelManager.parkingLevelDic[PlayerInfoManager.Instance.playerInfo.parkingLevel - 1].experience;
			}
			else
			{
				slider.value = 1;
			}
		}

		/// <summary>
		/// Raises the click start game event.
		/// </summary>
		public void OnClickStartGame()
		{
			// The standard start report goes out only in single-game mode, while the custom start
			// event is sent every time.
			if (AppStates.game == AppStates.GameType.Single)
			{
				GameSDK.ModuleMgr.Module<GFW_Report>().SendStandStartGame();
			}
			GameSDK.ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(PlayerInfoManager.Instance.playerInfo.gameLevel, GFW_Report.ReportGameStyle.Start,
				GFW_Report.ReportGameId.ElegantCarGame);
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			ScreenManager.Instance.PushScreen(Screens.InGameScreen);
		}

		/// <summary>
		/// Raises the click select car event.
		/// </summary>
		public void OnClickSelectCar()
		{
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			ScreenManager.Instance.QueuePopup(Screens.CarPopup, true);
		}

		/// <summary>
		/// Raises the click shop event.
		/// </summary>
		public void OnClickShop()
		{
			// The shop opens only at currentLevel 6 or above; below that a tip is shown and no
			// click sound plays.
			if (PlayerInfoManager.Instance.playerInfo.currentLevel >= 6)
			{
				AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
				ScreenManager.Instance.QueuePopup(Screens.ShopPopup, true);
			}
			else
			{
				ScreenManager.Instance.ShowTips("Unlock the game shop\n when the car reaches level 6");
			}
		}

		/// <summary>
		/// Raises the click buy event.
		/// </summary>
		public void OnClickBuy()
		{
			CarType selectedCarType = CarsManager.Instance.GetRecomendCar();
			ScreenDataManager.Instance.BuyCar(selectedCarType, false);
			RefreshCoins();
			// During the tutorial, the first purchase moves from step 1 (buy) to step 2 (merge).
			if (!PlayerInfoManager.Instance.playerInfo.hasFinishedToturial)
			{
				Toturial1.SetActive(false);
				Toturial2.SetActive(true);
			}
		}

		/// <summary>
		/// Raises the click double event.
		/// </summary>
		public void OnClickDouble()
		{
			// The first tap hides the not-enough-coins hint that OnFinishToturial shows and saves
			// a flag, so it is handled once.
			if (!PlayerInfoManager.Instance.playerInfo.hasCoinToturial)
			{
				this.toturialNotEnoughCoins.SetActive(false);
				PlayerInfoManager.Instance.playerInfo.hasCoinToturial = true;
				PlayerInfoManager.Instance.SaveData();
			}
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			ScreenManager.Instance.QueuePopup(Screens.DoubleProducePopup, true);
		}

		/// <summary>
		/// Raises the finish toturial event.
		/// </summary>
		public void OnFinishToturial()
		{
			// Closes tutorial step 2, saves completion and then shows the not-enough-coins hint
			// that leads to the double-income button.
			Toturial2.SetActive(false);
			PlayerInfoManager.Instance.playerInfo.hasFinishedToturial = true;
			PlayerInfoManager.Instance.SaveData();
			this.toturialNotEnoughCoins.SetActive(true);
		}

		/// <summary>
		/// Raises the click more event.
		/// </summary>
		public void OnClickMore()
		{
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			// The More button toggles: if the panel is already open it slides it closed instead.
			if (settingPopup.activeSelf)
			{
				OnClickInMore();
				return;
			}
			soundOff.SetActive(PlayerInfoManager.Instance.MuteAll);
			soundOn.SetActive(!PlayerInfoManager.Instance.MuteAll);
			settingPopup.SetActive(true);
			mMore.DOLocalMoveY(570, 0.25f);
		}

		/// <summary>
		/// Raises the click quit game event.
		/// </summary>
		public void OnClickQuitGame()
		{
			// When the AllUserMatch switch contains "|" or "-", the quit popup opens directly.
			// Otherwise the platform is asked first, and a reply of "1" means the platform handled
			// the exit, so no popup is queued.
			string matchKey = PrefsData.GetSwitchByKey("AllUserMatch");

			if (matchKey.Contains("|"))
			{
				QuitGameFunc();
			}
			else if (matchKey.Contains("-"))
			{
				QuitGameFunc();
			}
			else
			{
				if (GameSDK.GamePlat.DoAction(SDK.Scripts.Plat.platActionID.actionExitGameCallBack, string.Empty).Equals("1")) return;

				QuitGameFunc();
			}
		}

		private void QuitGameFunc()
		{

			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			OnClickInMore();
			ScreenManager.Instance.QueuePopup(Screens.QuitGamePopup, true);
		}

		/// <summary>
		/// Raises the click in more event.
		/// </summary>
		public void OnClickInMore()
		{
			// The panel is deactivated only after the slide back finishes, so the closing motion
			// stays visible.
			mMore.DOLocalMoveY(0, 0.25f).onComplete = () =>
			{
				settingPopup.SetActive(false);
			};
		}

		/// <summary>
		/// Raises the click register event.
		/// </summary>
		public void OnClickRegister()
		{
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			OnClickInMore();
			ScreenManager.Instance.QueuePopup(Screens.RegisterPopup, true);
		}

		/// <summary>
		/// Raises the click sound event.
		/// </summary>
		public void OnClickSound()
		{
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			// soundOff is flipped first and soundOn is derived from it, so the two icons stay
			// opposite and mute follows soundOff.
			soundOff.SetActive(!soundOff.activeSelf);
			soundOn.SetActive(!soundOff.activeSelf);
			AudioManager.Instance.MuteAudioAll(soundOff.activeSelf);
			PlayerInfoManager.Instance.MuteAll = soundOff.activeSelf;
		}

		/// <summary>
		/// Raises the click distance game event.
		/// </summary>
		public void OnClickDistanceGame()
		{
			// int.Parse throws on empty or non-numeric input, which stops here before the scene is
			// removed. Removing the scene before creating the new level keeps the two from
			// overlapping.
			PlayerInfoManager.Instance.playerInfo.gameLevel = int.Parse(levelInput.text);
			CarSceneManager.Instance.RemoveScene();
			CarSceneManager.Instance.CreatLevel(PlayerInfoManager.Instance.playerInfo.gameLevel);
			Game.Instance.ResetGame();
		}

		/// <summary>
		/// Raises the garbage box drag event.
		/// </summary>
		private void OnGarbageBoxDrag()
		{
			// Loops forever between scale 1 and 1.25, 0.75 s per leg, until OnGarbageBoxStopDrag
			// kills it.
			garbageTween = garbageBox.transform.DOScale(Vector3.one * 1.25f, 0.75f).SetLoops(-1, LoopType.Yoyo);
		}

		/// <summary>
		/// Raises the garbage box stop drag event.
		/// </summary>
		/// <param name="level">Level.</param>
		private void OnGarbageBoxStopDrag(int level)
		{
			// A level of 0 means the drag ended without a sale. Any other value is cast to CarType
			// to show that car's price rising by 50 units, after which the label is snapped back
			// and hidden.
			if (level != 0)
			{
				sellText.gameObject.SetActive(true);
				sellText.text = "+" + Cars.CarsModelData[(CarType)level].price.GetShowNum();
				sellText.transform.DOLocalMoveY(50, 0.5f).onComplete = () =>
				{
					sellText.transform.DOLocalMoveY(-50, 0.0f);
					sellText.gameObject.SetActive(false);
				};
				if (garbageEffects != null)
				{
					garbageEffects.Play();
				}
				AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.BuyCarClick);
			}
			if (garbageTween != null)
			{
				garbageTween.Kill();
			}
			// A zero-duration tween snaps the box back to normal scale after the pulse is killed.
			garbageBox.transform.DOScale(Vector3.one, 0);
		}

		/// <summary>
		/// Refreshs the red point.
		/// </summary>
		public void RefreshRedPoint()
		{
			if (!PlayerInfoManager.Instance.HasRegisterToday)
			{
				redPoint1.SetActive(true);
				redPoint2.SetActive(true);
			}
			else
			{
				redPoint1.SetActive(false);
				redPoint2.SetActive(false);
			}
		}

		public void ShowCountLabels()
		{
			// This only ever shows the timer object when either boost has seconds left; hiding it
			// is left to other code.
			if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds > 0 || PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds > 0)
			{
				Debug.Log("PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds:" + PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds);
				Debug.Log("PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds:" + PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds);
				mDoubleTimeObj.SetActive(true);
			}
		}

		public void ShowLuckyBox(bool isShow)
		{
			mLuckyBox.SetActive(isShow);
		}

		/// <summary>
		/// Starts mystery-box production for a player who reaches level 6 while the screen is
		/// active, since OnEnable only checks the level on enable.
		/// </summary>
		public void EventsFor6Grade()
		{
			StartCoroutine("ProduceMysteryBoxCroutine");
		}

		private IEnumerator BonusAnimation(int type)
		{
			yield return new WaitForSeconds(0.15f);

			// Type 1 shows diamonds, 2 shows coins and 3 shows both after 0.15 s; any other value
			// shows nothing. OnDisable hides both again.
			switch (type)
			{
				case 1:
					diamondsAnimation.SetActive(true);
					break;
				case 2:
					coinsAnimation.SetActive(true);
					break;
				case 3:
					diamondsAnimation.SetActive(true);
					coinsAnimation.SetActive(true);
					break;
			}
		}

		public void ShowAnimation(int type)
		{
			StartCoroutine(BonusAnimation(type));
		}

		public void OnClickLuckyBox()
		{
			// Hides the box before queuing the popup, so it can't be tapped twice; ShowLuckyBox
			// brings it back.
			mLuckyBox.SetActive(false);
			ScreenManager.Instance.QueuePopup(Screens.LuckyPopup, true);
		}
	}
}
