/*
 * Builds the shop list once and scrolls it toward the cars the player can buy now. Start calls
 * Init, which creates one ShopItem per entry of Cars.CarsModelData under mContent, and then loads
 * the localised title sprite. Show sets the content offset from currentLevel on every opening.
 */
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class ShopPopup : BaseScreen
    {
        public Transform mContent;
        public GameObject mShopItem;

        public Image title_Sprite;

        void Start()
        {
            Init();
            SetLanguageUI();
        }

        void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.Shop_title);
        }

        public override void Show()
        {
            base.Show();
            if (PlayerInfoManager.Instance.playerInfo.currentLevel < 9)
            {
                mContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 0);
            }
            else
            {
                // Below level 9 the list stays at its top offset. From level 9 it moves 124 units
                // per level above 8, so level 12 gives rows 4 and a Y offset of 496.
                int rows = PlayerInfoManager.Instance.playerInfo.currentLevel - 8;
                mContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, rows*124);
                
            }
        }



        public void Init()
        {

            foreach (var kv in Cars.CarsModelData)
            {
                GameObject item = Instantiate<GameObject>(mShopItem);
                item.name = kv.Key.ToString();
                item.transform.SetParent(mContent, false);
                
                

                item.GetComponent<ShopItem>().InitData(kv.Key);
            }
        }

        public void ClosePopup()
        {
            SCREEN.UI.ScreenManager.Instance.ClosePopup();
        }

    }
}
