/*
 * Shows one car in the shop. OnInit sets the image, the two number labels and either the owned
 * view or the buy view. An unowned car the player can afford pulses with a looping DOTween scale.
 * ResetCarItem recomputes the pulse after the coin balance changes. OnBuyClick spends coins,
 * records ownership and asks the pool panel to refresh every item. carnameid both indexes
 * carImages and keys ownership in LocalData.
 */
using UnityEngine;
using RoadCar.Sprite;
using UnityEngine.UI;
using DG.Tweening;

namespace RoadCar.Sprite
{
    public class CarShopItem : MonoBehaviour
    {
        public UnityEngine.Sprite[] carImages;
        public Image carImage;
        public GameObject buyObj;
        public Text carPrice;

        public GameObject unBuyObj;
        public Text carValue;

        private Tween tranfTween;

        private RoadCarModel _curCarModel;
        public void OnInit(RoadCarModel carModel)
        {
            // Images for carnameid 80 and above are drawn squashed to 0.9 by 0.7.
            if (carModel.carnameid >= 80)
            {
                carImage.transform.localScale = new Vector3(0.9f, 0.7f, 1);

            }
            carImage.sprite = carImages[carModel.carnameid];
            carImage.SetNativeSize();
            _curCarModel = carModel;
            // The carPrice label shows carvalue, and the carValue label shows price; the purchase
            // cost is price.
            carPrice.text = carModel.carvalue.ToString();
            carValue.text = carModel.price.ToString();
            if (LocalData.GetCurCarHas(carModel.carnameid))
            {
                unBuyObj.SetActive(false);
                buyObj.SetActive(true);
            }
            else
            {
                if (carModel.price <= LocalData.GetPlayerUserCoin())
                {
                    // A loop count of -1 with Yoyo repeats forever: the item grows from its scale
                    // to 1.05 over 0.5 s and back.
                    tranfTween = transform.DOScale(new Vector3(1.05f, 1.05f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
                }
                unBuyObj.SetActive(true);
                buyObj.SetActive(false);
            }
        }

        /// <summary>
        /// With too few coins the pulse is stopped. An affordable unowned car gets a fresh pulse,
        /// with the old one killed first so loops do not stack. Owned cars are left as they are.
        /// </summary>
        public void  ResetCarItem() {
            if (_curCarModel.price > LocalData.GetPlayerUserCoin())
            {
                KillTween();
            }
            else if(!LocalData.GetCurCarHas(_curCarModel.carnameid)) {
                KillTween();
                tranfTween = transform.DOScale(new Vector3(1.05f, 1.05f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        }

        private void KillTween() {
            if(tranfTween != null)
            {
                tranfTween.Kill();
                transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Buying needs price &lt;= coins. The price is subtracted, ownership is stored under
        /// carnameid, and then the pool refresh updates the coin label and every item's pulse for
        /// the new balance.
        /// </summary>
        public void OnBuyClick() {
            if(_curCarModel.price <= LocalData.GetPlayerUserCoin())
            {
                KillTween();
                transform.localScale = Vector3.one;
                LocalData.AddPlayerUserCoin(-_curCarModel.price);
                LocalData.SetCurCarString(_curCarModel.carnameid.ToString());
                CarPoolPanelCtrl.instance.SetTopMoney();
                CarPoolPanelCtrl.instance.OnResetPoolPanel();
                unBuyObj.SetActive(false);
                buyObj.SetActive(true);
            }
        }
    }
}
