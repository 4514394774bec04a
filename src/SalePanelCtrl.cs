/*
 * Shows an offer panel for a random epic car. OnInit fills the panel and records whether the car
 * is new to the player. OnMovieAd starts a video ad; OnSuccess then adds the car or tops up an
 * owned one and opens the car pool panel, while OnAdFail only closes the panel. The report
 * handlers swap between the ad and shop sections and send fixed codes through GFW_Report.
 */
using SDK.Scripts.App;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using FrameWork.Scripts.Module;
using UnityEngine;

public class SalePanelCtrl : MonoBehaviour
{
    public tk2dSprite carBg;
    public tk2dSprite carSprite;
    public tk2dSprite nameSprite;
    public tk2dTextMesh winMoney;  
    public GameObject[] sizeObjs;
    public GameObject[] speedObjs;
    public CarPoolCtrl carPoolCtrl;

    public tk2dSprite titleSprite;
    public tk2dSprite newSprite;
    public tk2dSprite sizeSprite;
    public tk2dSprite speedSprite;
    public tk2dSprite winSprite;
    public tk2dSprite btnSprite;
    public tk2dSprite adSprite;

    public ShopPantlCtrl shopPantlCtrl;
    public GameObject AdObj;
    public GameObject shopObj;
    public tk2dSprite shopItemSprite;

    /// <summary>
    /// Same ids as the epic table in LotteryCtrl; the offer is always drawn from these.
    /// </summary>
    int[] epicCar = { 10, 11, 12, 16, 19 };

    CarDataModel car_dataModel;

    private void Awake()
    {
        titleSprite.SetSprite("tejia_eng");
        newSprite.SetSprite("New");
        sizeSprite.SetSprite("cn_chicun_eng");
        speedSprite.SetSprite("cn_sudu_eng");
        winSprite.SetSprite("yingde_eng");
        btnSprite.SetSprite("kanguanggao_eng");
        adSprite.SetSprite("buyongle_eng");
    }


    public void OnInit()
    {
        PrefsData.AddOPenNum();
        AdManager.ReqShowAdvertismentType("4.2.8.9", 600007);
        // Picks one epic id at random and looks up its data. The id must exist in CarDataDic, or
        // the lookup throws.
        CarDataModel localCar = DataManager.CarDataDic[epicCar[Random.Range(0, epicCar.Length)]];
        car_dataModel = localCar;
        shopObj.SetActive(false);
        AdObj.SetActive(true);
        nameSprite.SetSprite("carName_" + localCar.carnameid.ToString());
        carBg.SetSprite("carBig" + localCar.cargrade.ToString());
        carSprite.SetSprite("car_" + localCar.carnameid.ToString());

        // Shows the first sizelevel pips and hides the rest, so sizelevel 3 with five pips lights
        // pips 0 to 2. The speed pips below follow the same rule.
        for (int i = 0; i < sizeObjs.Length; i++)
        {
            if (i < localCar.sizelevel)
                sizeObjs[i].SetActive(true);
            else
                sizeObjs[i].SetActive(false);
        }

        for (int j = 0; j < speedObjs.Length; j++)
        {
            if (j < localCar.speedlevel)
                speedObjs[j].SetActive(true);
            else
                speedObjs[j].SetActive(false);
        }

        // Ownership is checked by carnameid. An owned car hides the New badge and shows addnum as
        // the reward; a new one shows valuenum.
        if (PrefsData.isHasCar("PlayerAllCar", localCar.carnameid.ToString()))
        {
            newSprite.gameObject.SetActive(false);
            winMoney.text = localCar.addnum.ToString();
        }
        else
        {
            newSprite.gameObject.SetActive(true);
            winMoney.text = localCar.valuenum.ToString();
        }
    }


    void OnReportAd(bool isRemReport)
    {
        if (isRemReport)
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1204, 0, 0);
        else
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1200, 0, 0);

        shopObj.SetActive(false);
        AdObj.SetActive(true);
    }

    void OnReportPay(int goodId)
    {
        // The second argument is the price that the matching ShopPantlCtrl buy method sends for
        // the same goods id. That is 10 for 958 and 20 for 988; any other id is reported as 30
        // with 959.
        if (goodId == 958)
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1201, 10, 958);
        else if (goodId == 988)
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1201, 20, 988);
        else
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1201, 30, 959);
        shopObj.SetActive(true);
        AdObj.SetActive(false);
    }

    void OnClickBug()
    {
        // Orders whichever goods the recommend module names, with pay scene 600000. Any id other
        // than 958 and 988 falls back to the 30-price order.
        int id = ModuleMgr.Module<GFW_Recommend>().GetItemId();
        if (id == 958)
            shopPantlCtrl.BuyTenFunc(600000);
        else if (id == 988)
            shopPantlCtrl.BuyTweentyFunc(600000);
        else
            shopPantlCtrl.BuyThityFunc(600000);

        ModuleMgr.Module<GFW_Report>().RepertPayBox(1202, 0, 0);
    }

    void OnCloseSalePanel()
    {
        gameObject.SetActive(false);
    }

    void OnClosePayPanel()
    {
        ModuleMgr.Module<GFW_Report>().RepertPayBox(1203, 0, 0);
        gameObject.SetActive(false);
    }

    public void OnAdFail()
    {
        OnCloseSalePanel();
    }

    public void OnSuccess()
    {
        OnCloseSalePanel();
        carPoolCtrl.gameObject.SetActive(true);
        // The New badge still holds the ownership result from OnInit. A new car is stored as
        // "id_valuenum", an owned one gets addnum added, and the car pool panel is told which case
        // applies.
        if (newSprite.gameObject.activeSelf)
        {
            PrefsData.SetCarString("PlayerAllCar", car_dataModel.id.ToString() + '_' + car_dataModel.valuenum.ToString());
            carPoolCtrl.OnInit(true, string.Empty, 0);
        }
        else
        {
            PrefsData.UpdateCarString("PlayerAllCar", car_dataModel.id.ToString(), car_dataModel.addnum);
            carPoolCtrl.OnInit(false, car_dataModel.id.ToString(), car_dataModel.addnum);
        }
    }

    void OnMovieAd()
    {
        AdManager.PlayAdVideo(600007);
    }
}
