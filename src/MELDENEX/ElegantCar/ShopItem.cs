/*
 * Drives one row of the car shop. It shows a car's level, name, sprite and price, and greys or
 * locks the row according to the player's currentLevel. While enabled, the row listens to the
 * shared car-price refresh event. RefreshUI fully redraws when the event carries this row's car,
 * and otherwise only re-checks whether the player can afford it. InitData sets the car type.
 * OnClickBuy passes buyable cars to ScreenDataManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class ShopItem : MonoBehaviour
    {
        /// <summary>
        /// Car shown by this row; OnEnable redraws only when it is not CarType.Null.
        /// </summary>
        private CarType mType;

        public Text mLevel;
        public Text mName;

        public Text mPrice;
        public Text mDiamondPrice;
        private bool isLock;
        public GameObject mLockObj;
        public GameObject mCoinsObj;
        public GameObject mDiamondsObj;
        public GameObject mGrayBgObj;

        public Image mCar;

        /// <summary>
        /// Coin price last drawn by RefreshUI, compared against the player's coins when a refresh
        /// for another car arrives.
        /// </summary>
        public BigInt mCurrentPrice;

        void Start()
        {
            
        }

        void Update()
        {

        }

        private void OnEnable()
        {
            if (mType != CarType.Null)
            {
                RefreshUI((int)mType);
            }            
            // Subscribed only while enabled and removed in OnDisable, so a hidden row misses
            // refreshes until OnEnable redraws it.
            GEventsManager.Instance.OnRefreshCarPriceEvent.OnCallBackEventInt += RefreshUI;
        }

        private void OnDisable()
        {
            GEventsManager.Instance.OnRefreshCarPriceEvent.OnCallBackEventInt -= RefreshUI;
        }

        public void InitData(CarType type)
        {
            mType = type;
            RefreshUI((int)type);
            
        }

        public void RefreshUI(int type)
        {

            // An event for another car does not redraw this row. It only recomputes the grey
            // background, using the stored coin price or the diamond price parsed back from its
            // text. Locked rows match neither branch and are left as they are.
            if ((int)mType != type)
            {
                if ((int)mType <= PlayerInfoManager.Instance.playerInfo.currentLevel - 4)
                {
                    mGrayBgObj.SetActive(PlayerInfoManager.Instance.playerInfo.mOwnCoins < mCurrentPrice ? true : false);                  
                }
                else if ((int)mType > PlayerInfoManager.Instance.playerInfo.currentLevel - 4 &&
                          (int)mType <= PlayerInfoManager.Instance.playerInfo.currentLevel - 2)
                {
                    mGrayBgObj.SetActive(PlayerInfoManager.Instance.playerInfo.ownDiamondNum < int.Parse(mDiamondPrice.text) ? true : false);
                }
                return;
            }

            

            CarModel model = Cars.CarsModelData[mType];

            // Three tiers by distance from currentLevel. With currentLevel 10, car values up to 6
            // sell for coins at the latest price, 7 and 8 sell for diamonds, and 9 and above are
            // locked and drawn almost black.
            if (type <= PlayerInfoManager.Instance.playerInfo.currentLevel - 4)
            {
                mGrayBgObj.SetActive(PlayerInfoManager.Instance.playerInfo.mOwnCoins < CarsManager.Instance.mLatestCarPrice[(CarType)type] ? true : false);
                mPrice.text = CarsManager.Instance.mLatestCarPrice[(CarType)type].GetShowNum();
                // Kept so later refreshes for other cars can compare coins without going back to
                // CarsManager.
                mCurrentPrice = CarsManager.Instance.mLatestCarPrice[(CarType)type];

                mCoinsObj.SetActive(true);
                mDiamondsObj.SetActive(false);
                mLockObj.SetActive(false);
                mCar.color = new Color(1, 1, 1, 1);
            }
            else if (type > PlayerInfoManager.Instance.playerInfo.currentLevel - 4 && 
                type <= PlayerInfoManager.Instance.playerInfo.currentLevel - 2)
            {
                mGrayBgObj.SetActive(PlayerInfoManager.Instance.playerInfo.ownDiamondNum < model.diamondPrice ? true : false);
                mDiamondPrice.text = model.diamondPrice.ToString();
                mCoinsObj.SetActive(false);
                mDiamondsObj.SetActive(true);
                mLockObj.SetActive(false);
                mCar.color = new Color(1, 1, 1, 1);
            }
            else if (type > PlayerInfoManager.Instance.playerInfo.currentLevel - 2)
            {
                mGrayBgObj.SetActive(true);
                mCoinsObj.SetActive(false);
                mDiamondsObj.SetActive(false);
                mLockObj.SetActive(true);              
                mCar.color = new Color(0.05f, 0.05f, 0.05f, 1);
            }

            // Runs for every tier, so locked cars still show their level, name and sprite.
            mLevel.text = model.level.ToString();
            mName.text = model.name;
            mCar.overrideSprite = CarsManager.Instance.GetCarSprite(mType);
            mCar.SetNativeSize();
        }
      
        public void OnClickBuy()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);

            // Same bound as the coin and diamond tiers, so a click on a locked car (above
            // currentLevel - 2) does nothing beyond the click sound.
            if (mType <= (CarType)PlayerInfoManager.Instance.playerInfo.currentLevel - 2)
            {
                UnityEngine.Debug.LogError("click:" + mType.ToString());
                ScreenDataManager.Instance.BuyCar(mType, true);              
            }
        }
    }
}
