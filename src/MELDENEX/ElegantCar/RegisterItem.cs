/*
 * One day cell of the daily sign-in board. Start chooses one of three looks by comparing mDay with
 * RegisterDays, the number of days already claimed. If the numbers are equal and today is
 * unclaimed, the cell is claimable; a lower mDay shows the cell as done, and anything else shows
 * the grey upcoming look. Both claim handlers pay out through RegisterManager, switch the cell to
 * done and request a red-point refresh. Neither does anything once today has been claimed.
 */
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
	public class RegisterItem : MonoBehaviour
	{
		public int mDay;
		public GameObject mGetLight;
		public GameObject mGetLightGray;
		public GameObject mFinish;

		public GameObject mSelected;
		//UI图片资源
		public Image bg_Sprite;
		public Image light_Sprite;
		public Image gray_Sprite;
		public Image finish_Sprite;
		// Use this for initialization
		void Start ()
		{
			// Example: with RegisterDays at 2 and today unclaimed, cells with mDay 0 and 1 show
			// done, mDay 2 is claimable and higher days are grey. Once today is claimed, no cell
			// is claimable, and only days below RegisterDays show as done.
			if (!PlayerInfoManager.Instance.HasRegisterToday)
            {
				if (mDay == RegisterManager.Instance.RegisterDays)
				{
					ReadyForGet();
				}
				else if (mDay < RegisterManager.Instance.RegisterDays)
				{
					Finished();
				}
				else
				{
					Next();
				}
			}
			else
			{
				if (mDay < RegisterManager.Instance.RegisterDays)
				{
					Finished();
				}
				else
				{
					Next();
				}
			}
			SetLanguageUI();
		}
		//设置图片资源
        void SetLanguageUI()
        {
			LanguageCtrl.instance.UIImages.GetSpriteByName(bg_Sprite, UISpriteNameType.RegisterDay_bgSprite);
			LanguageCtrl.instance.UIImages.GetSpriteByName(light_Sprite, UISpriteNameType.RegisterDay_lightSprite);
			LanguageCtrl.instance.UIImages.GetSpriteByName(gray_Sprite, UISpriteNameType.RegisterDay_graySprite);
			LanguageCtrl.instance.UIImages.GetSpriteByName(finish_Sprite, UISpriteNameType.RegisterDay_finishSprite);
        }
		private void ReadyForGet()
		{
			mGetLight.SetActive(true);
			mGetLightGray.SetActive(false);
			mFinish.SetActive(false);
			mSelected.SetActive(true);
		}

		private void Finished()
		{
			mGetLight.SetActive(false);
			mGetLightGray.SetActive(false);
			mFinish.SetActive(true);
			mSelected.SetActive(false);
			// Lets the parent popup grey out its double button. The cell must sit under a
			// RegisterPopup in the hierarchy for GetComponentInParent to find it.
			GetComponentInParent<RegisterPopup>().RefreshButton();
		}

		private void Next()
		{
			mGetLight.SetActive(false);
			mGetLightGray.SetActive(true);
			mFinish.SetActive(false);
			mSelected.SetActive(false);
		}

		/// <summary>
		/// Because of the HasRegisterToday check, taps after today's claim do nothing.
		/// </summary>
		public void OnClickGet()
		{
			if (!PlayerInfoManager.Instance.HasRegisterToday)
			{
				AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
				AudioManager.Instance.PlayAudio2D(Audios.GetBonusType, Audios.GetCoins);
				RegisterManager.Instance.PayoutGift(mDay);
				Finished();
                G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnRefreshRedPointEventName);
            }
		}

		public void OnGetDouble()
		{
			if (!PlayerInfoManager.Instance.HasRegisterToday)
			{
				AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
				AudioManager.Instance.PlayAudio2D(Audios.GetBonusType, Audios.GetCoins);
				RegisterManager.Instance.PayoutGift(mDay, true);
				Finished();
                G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnRefreshRedPointEventName);
			}
		}

	}
}
