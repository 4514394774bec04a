/*
 * Runs the car shop panel. The first time it is enabled, it creates one CarShopItem for each car
 * in DataManager.RoadCarDic under the content parent. Later enables only refresh the items it
 * already made. Awake stores the panel in a static instance, so items can update the coin label
 * and refresh every item after a purchase. Closing the panel also refreshes the start panel's car
 * preview when that panel is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using RoadCar.Sprite;
using UnityEngine.UI;

namespace RoadCar.Sprite
{
    public class CarPoolPanelCtrl : MonoBehaviour
    {

        public GameObject carItemPrefab;
        public Transform conentParent;
        public NormalStartPanelCtrl normalStartPanelCtrl;
        public Text myMoney;
        List<CarShopItem> creatorItems = new List<CarShopItem>();

        /// <summary>
        /// The panel that ran Awake most recently; null before that.
        /// </summary>
        protected static CarPoolPanelCtrl s_Instance;
        public static CarPoolPanelCtrl instance
        {
            get { return s_Instance; }
        }

        private void Awake()
        {
            s_Instance = this;
        }

        private void OnEnable() {
            SetTopMoney();
            // Items are built only once. Cars are read by keys 1 through Count in order.
            if(creatorItems.Count == 0) 
            {
                for(int a = 1; a <= DataManager.RoadCarDic.Count;a++)
                {
                    RoadCarModel model = DataManager.RoadCarDic[a];
                    if(model != null)
                    {
                        GameObject obj = Instantiate(carItemPrefab);
                        obj.transform.SetParent(conentParent, false);
                        CarShopItem itemSprite = obj.GetComponent<CarShopItem>();
                        if (itemSprite != null)
                        {
                            itemSprite.OnInit(model);
                            creatorItems.Add(itemSprite);
                        }
                    }
                }
            }
            else {
                OnResetPoolPanel();
            }
        }

        public void OnResetPoolPanel() {
            for(int a = 0; a < creatorItems.Count;a++) {
                creatorItems[a].ResetCarItem();
            }
        }

        public void SetTopMoney() {
            myMoney.text = LocalData.GetPlayerUserCoin().ToString();
        }

        public void CloseGamePanel() {
            this.gameObject.SetActive(false);
            // The preview is refreshed only while the start panel is active, because a purchase
            // may change which car it should show.
            if(normalStartPanelCtrl.gameObject.activeSelf) {
                normalStartPanelCtrl.SetCarSprite();
            }
        }
    }
}
