/*
 * Runs the car-selection popup. Awake builds one CarItem per CarType except Null under content, in
 * enum order, and stores them in ScreenDataManager.carItemDic; it also subscribes ChangeCenterCar
 * so the viewed car (mCar) follows the carousel. RefreshUI redraws the level, ability and name of
 * mCar and the select button state, and OnClickSelectedCar makes mCar the player's car. mCar
 * starts as the current car and can differ from it while browsing.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using SCREEN.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class CarPopup : BaseScreen
    {
        public Transform content;
        public GameObject mCarItem;
        public Text mLevel;
        public Text mProfile;
        public Text mName;
        public Text mSelectedDesc;

        /// <summary>
        /// The car being viewed, which is not necessarily the selected one.
        /// </summary>
        CarType mCar;


        public GameObject mSelectedGray;

        public ScrollRect mScrollRect;

        public Text titleText;

        public Image title_Sprite;
        public Image level_Sprite;
        public Image point_Sprite;
        public Image selt_Sprite;
        public Image graySelt_Sprite;

        // Use this for initialization
        void Awake()
        {

            mCar = PlayerInfoManager.Instance.playerInfo.currentCar;
            //点击左右改变车辆
            GEventsManager.Instance.OnChangeCenterCarEvent.OnCallBackEventInt += ChangeCenterCar;

            // The dictionary is replaced on each Awake, so it holds only the items this popup
            // created.
            ScreenDataManager.Instance.carItemDic = new Dictionary<CarType, CarItem>();
            foreach (CarType e in System.Enum.GetValues(typeof(CarType)))
            {
                // Null has no item. The remaining values must match BallScreenScrollRect's 1-based
                // order.
                if (e == CarType.Null)
                {
                    continue;
                }

                var go = Instantiate(mCarItem);
                go.name = e.ToString();

                go.transform.SetParent(content,false);
                CarItem carItem = go.GetComponent<CarItem>();
                carItem.Init((int)e,e);
                if (e == PlayerInfoManager.Instance.playerInfo.currentCar)
                {
                    // The current car is drawn at 1.2 and the others at 0.8, the same scales that
                    // ChangeCenterCar applies.
                    carItem.transform.localScale = Vector3.one * 1.2f;
                }
                else
                {
                    carItem.transform.localScale = Vector3.one * 0.8f;
                }

                ScreenDataManager.Instance.carItemDic.Add(e, carItem);

            }
        }

        void Start()
        {
            SetLanguageUI();
        }

        private void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(this.title_Sprite, UISpriteNameType.CarPopup_titleSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(this.level_Sprite, UISpriteNameType.CarPopup_levelSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(this.point_Sprite, UISpriteNameType.CarPopup_pointSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(this.selt_Sprite, UISpriteNameType.CarPopup_SeletSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(this.graySelt_Sprite, UISpriteNameType.CarPopup_GraySSprite);
            // Only the sprites are localised; these two texts are fixed English strings.
            this.mSelectedDesc.GetComponent<Text>().text = "Current";
            this.titleText.text = "The better the car is, the easier to operate";
        }

        //显示界面
        public override void Show()
        {
            base.Show();
            RefreshUI();
        }

        void RefreshUI()
        {
            foreach (var e in ScreenDataManager.Instance.carItemDic)
            {
                e.Value.Refresh();
            }

            var model = Cars.CarsModelData[mCar];
            mLevel.text = model.level.ToString();
            mProfile.text = model.ability.ToString();
            mName.text = model.name;

            // The grey cover over the select button shows for a locked car, and also for the car
            // already selected, which is set just below.
            if ((int)mCar <= PlayerInfoManager.Instance.playerInfo.currentLevel)
            {
                mSelectedGray.SetActive(false);
            }
            else
            {
                mSelectedGray.SetActive(true);
            }

            if (mCar == PlayerInfoManager.Instance.playerInfo.currentCar)
            {
                mSelectedDesc.enabled = true;
                mSelectedGray.SetActive(true);
            }
            else
            {
                mSelectedDesc.enabled = false;
            }


            if ((int)mCar <= PlayerInfoManager.Instance.playerInfo.currentLevel)
            {
                // Lights the viewed car directly once it is unlocked, in addition to the Refresh
                // pass at the top.
                ScreenDataManager.Instance.carItemDic[mCar].GetComponent<CarItem>().LightCar();

            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ClosePopup()
        {
            ScreenManager.Instance.ClosePopup();
        }

        public void ChangeCenterCar(int select)
        {
            // The incoming int is cast straight to CarType, so the sender's index must equal the
            // enum value.
            mCar = (CarType)select;
            RefreshUI();
            foreach (var pair in ScreenDataManager.Instance.carItemDic)
            {
                if (pair.Key == (CarType)select)
                {
                    pair.Value.transform.localScale = Vector3.one * 1.2f;
                }
                else
                {
                    pair.Value.transform.localScale = Vector3.one * 0.8f;
                }
            }
        }

        public void OnClickSelectedCar()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0f);
            // Stores the choice in playerInfo before RefreshUI, so the refresh sees mCar as the
            // current car and shows the Current label and the grey cover.
            PlayerInfoManager.Instance.playerInfo.currentCar = mCar;
            RefreshUI();
            CarsManager.Instance.ChangeShowCar(mCar);
        }

    }


}
