/*
 * One car card in the shop list, built by OnInit from an "id_flag" entry. Its video button plays
 * an ad if the shop reports one is ready, and it records this card's car id in ShopPantlCtrl. The
 * shop later finds the card by that id and calls OnCardBack on success or FailBack on failure.
 */
using SDK.Scripts.App;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using UnityEngine;

public class ShopItemCtrl : MonoBehaviour
{
    public tk2dSprite carBg;
    public tk2dSprite carSprite;
    public tk2dSprite winSprite;
    public tk2dTextMesh winText;

    public tk2dSprite freeAdUp;
    public tk2dSprite unfreeAdUp;

    public GameObject lingquObj;
    public GameObject unlingquObj;


    private int tempCarId;

    public int BackCarId()
    {
        return tempCarId;
    }

    public void OnInit(string carIdString)
    {
        string[] idArray = carIdString.Split('_');

        // A flag of "0" shows lingquObj, and any other value shows unlingquObj. For example,
        // "12_0" looks up car 12 and shows lingquObj.
        if (idArray[1] == "0")
        {
            lingquObj.SetActive(true);
            unlingquObj.SetActive(false);
        }
        else
        {
            lingquObj.SetActive(false);
            unlingquObj.SetActive(true);
        }

        CarDataModel localModel = DataManager.CarDataDic[int.Parse(idArray[0])];
        tempCarId = localModel.carnameid;
        if (localModel != null)
        {
            winSprite.SetSprite("yingde_eng");
            freeAdUp.SetSprite("freeGet_eng");
            unfreeAdUp.SetSprite("whitefreeGet_eng");
            carBg.SetSprite("car_" + localModel.cargrade.ToString());
            winText.text = localModel.valuenum.ToString();
            carSprite.SetSprite("car_" + localModel.carnameid);
        }
    }

    void ShowADMovie()
    {
        if (ShopPantlCtrl.instance.GetBoolVideo())
        {
            //影片广告
            AdManager.PlayAdVideo(600006);
        
        }
        else
        {
           
            GamePlat.DoAction(platActionID.actionShowToast, "Ad cache failed");
            lingquObj.SetActive(false);
            unlingquObj.SetActive(true);
        }
        // The id is stored even when no video was ready, so the shop's callbacks always match the
        // most recently pressed card.
        ShopPantlCtrl.instance.SetCarId(tempCarId);
    }

    public void FailBack()
    {
        lingquObj.SetActive(false);
        unlingquObj.SetActive(true);
    }

    public void OnCardBack()
    {
        lingquObj.SetActive(false);
        unlingquObj.SetActive(true);
        // Shows the won car through the shop's card view and stores its id with
        // PrefsData.SetCardCar. The card is left in the unlingquObj state.
        ShopPantlCtrl.instance.OnSetCarItem(tempCarId);
        PrefsData.SetCardCar(tempCarId);
        lingquObj.SetActive(false);
        unlingquObj.SetActive(true);
    }
}
