/*
 * Shows the car just won and handles how the player claims it. OnInit fills the car's art, size
 * and speed markers, and the reward, which depends on whether the car is already owned. When a
 * retry is wanted and video is allowed, it also chooses between a video button and a shop offer
 * and reports that choice. The claim paths (OnClickAgain, OnClickLingqu, OnClickBuy) save the car
 * as new or owned according to newObj, and isClick keeps OnClickLingqu from saving again after
 * OnClickAgain. OnClickLingqu and OnClickBuy also restart play and close the panels.
 */
using UnityEngine;
using static SDK.Scripts.App.GameSDK;
using FrameWork.Scripts.Module;

public class WinPanelCtrl : MonoBehaviour 
{
    public tk2dSprite carBg;                //车辆背景大图
    public GameObject newObj;                //是否是新车
    public tk2dSprite carSprite;            //车辆大图
    public tk2dSprite nameSprite;           //车辆名字
    public tk2dTextMesh winMoney;           //赢取钱数
    public GameObject[] sizeObjs;           //体积表现
    public GameObject[] speedObjs;          //加速度表现
    public CarPoolCtrl carPoolCtrl;         //车辆池
    public LotteryCtrl lotteryPabel;        //抽奖
    public GameObject zailaiyici;            //再来一次按钮
    public GameObject shopMoreObj;            //去商店
    public ShopSaleCarCtrl shopSaleCarCtrl;

    public tk2dSprite titleSprite;          //获得新车ENG
    public tk2dSprite newSprite;            //新车eng
    public tk2dSprite sizeSprite;           //尺寸eng
    public tk2dSprite speedSprite;          //速度eng
    public tk2dSprite winSprite;            //赢得eng
    public tk2dSprite btnSprite;            //领取eng
    public tk2dSprite adSprite;            //看广告换钱eng
    /// <summary>
    /// Set by OnInit; each claim path saves from it.
    /// </summary>
    private CarDataModel car_dataModel;
    /// <summary>
    /// Reset to true by every OnInit, and cleared once OnClickAgain has saved the car.
    /// </summary>
    private bool isClick = true;
    void Awake() 
    {
        titleSprite.SetSprite("huodexingche_eng");
        newSprite.SetSprite("New");
        sizeSprite.SetSprite("cn_chicun_eng");
        speedSprite.SetSprite("cn_sudu_eng");
        winSprite.SetSprite("yingde_eng");
        btnSprite.SetSprite("lingqu_eng");
        adSprite.SetSprite("kanguanggao_eng");
        
    }
    //大图和小图
    public void OnInit(int carId,bool isNeedAgain)
    {
        isClick = true;
        CarDataModel dataModel = DataManager.CarDataDic[carId];
        car_dataModel = dataModel;
        // Sprite names are built from grade and id: car 12 uses "car_12" and "carName_12".
        carBg.SetSprite("carBig" + dataModel.cargrade);
        carSprite.SetSprite("car_" + carId);
        nameSprite.SetSprite("carName_" + carId);
        // The first sizelevel markers are lit: sizelevel 3 with five markers lights 0 to 2 and
        // hides 3 and 4. A level above the marker count lights them all.
        for (int i = 0; i < sizeObjs.Length; i++)
        {
            if (i < dataModel.sizelevel) {
                sizeObjs[i].SetActive(true);
            } else {
                sizeObjs[i].SetActive(false);
            }
        }
        for (int i = 0; i < speedObjs.Length; i++)
        {
            if (i < dataModel.speedlevel)
            {
                speedObjs[i].SetActive(true);
            }
            else
            {
                speedObjs[i].SetActive(false);
            }
        }
        // An owned car shows addnum and a new one shows valuenum. newObj's active state set here
        // later decides which save call the claim paths make.
        if (PrefsData.isHasCar("PlayerAllCar", carId.ToString()))
        {
            newObj.SetActive(false);
            winMoney.text = dataModel.addnum.ToString();
        }
        else //获得新车
        {
            newObj.SetActive(true);
            winMoney.text = dataModel.valuenum.ToString();
        }
        // The recommended item id, whether a recommendation exists, and the video rate used as a
        // percent chance.
        int oldreomID = ModuleMgr.Module<GFW_Recommend>().GetItemId();
        bool isRem = ModuleMgr.Module<GFW_Recommend>().IdHanRecomId();
        int recom =  PrefsData.GetVideoRate(0);
        if (isNeedAgain && GameMainCtrl.instance.GetIsCanVideo())
        {
            // The open count is raised only on this branch, before it is checked.
            PrefsData.AddOPenNum();
            if (isRem)
            {
                // Configured open counts always show the shop offer. Otherwise it is random: a
                // rate of 30 shows the offer for 30 of the 100 values Random.Range(0, 100) can
                // return.
                if (PrefsData.isInConfig(PrefsData.GetOpenNum()))
                {
                    OnReportPay(oldreomID);
                }
                else
                {
                    if (Random.Range(0, 100) < recom)
                    {
                        OnReportPay(oldreomID);
                    }
                    else
                    {
                        OnReportAd(isRem);
                    }
                }
            }
            else   //没推荐东西
            {
                OnReportAd(isRem);
            }
        }
        else
        {
            // No retry button and no report; the shop button shows only when a recommendation
            // exists.
            zailaiyici.SetActive(false);
            shopMoreObj.SetActive(isRem);
        }
        // Requested on every OnInit where video is not allowed.
        if (!GameMainCtrl.instance.GetIsCanVideo())
        {
            AdManager.ReqShowAdvertismentType("4.2.8.9", 600005);
        }
        
    }

    /// <summary>
    /// Report code 1204 when a recommendation existed but the video button was chosen, and 1200
    /// when there was none.
    /// </summary>
    private void OnReportAd(bool isRemReport)
    {
        if (isRemReport)
        {
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1204, 0, 0);
        }
        else
        {
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1200, 0, 0);
        }
        shopMoreObj.SetActive(false);
        zailaiyici.SetActive(true);
    }

    /// <summary>
    /// Ids 958 and 988 report 10 and 20; any other id is reported as 959 with 30.
    /// </summary>
    private void OnReportPay(int goodId)
    {
        if (goodId == 958)
        {
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1201, 10, 958);
        }
        else if (goodId == 988)
        {
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1201, 20, 988);
        }
        else
        {
            ModuleMgr.Module<GFW_Report>().RepertPayBox(1201, 30, 959);
        }
        zailaiyici.SetActive(false);
        shopMoreObj.SetActive(true);
    }
    //双倍领取
    private void OnClickAgain()
    {
        // The car is saved only on the first click, but the video is requested on every click.
        if (isClick)
        {
            isClick = false;
            if (newObj.activeSelf) //新车添加
            {
                // A new car is stored as "id_value": id 7 worth 300 gives "7_300".
                PrefsData.SetCarString("PlayerAllCar", car_dataModel.id + "_" + car_dataModel.valuenum);
            }
            else
            {
                PrefsData.UpdateCarString("PlayerAllCar", car_dataModel.id.ToString(), car_dataModel.addnum);
            }
        }
        AdManager.PlayAdVideo(600005);
    }

    private void OnClickShop()
    {
        int oldreomID = ModuleMgr.Module<GFW_Recommend>().GetItemId();
        shopSaleCarCtrl.gameObject.SetActive(true);
        shopSaleCarCtrl.OnInit(oldreomID);
    }
    private void OnClickLingqu()
    {
        // The game is reset and all panels are closed before the car pool is shown and the car is
        // saved.
        GameMainCtrl.instance.OnReStartGame();
        GameMainCtrl.instance.CityStyle();
        TrackManager.instance.SuccessAgain();
        lotteryPabel.ClearLotteryPanel();
        lotteryPabel.gameObject.SetActive(false);
        shopSaleCarCtrl.gameObject.SetActive(false);
        gameObject.SetActive(false);
        carPoolCtrl.gameObject.SetActive(true);
        // A car OnClickAgain has saved (its video then not finished) is not saved a second time.
        if (newObj.activeSelf) //新车添加
        {
            if (isClick)
            {
                PrefsData.SetCarString("PlayerAllCar", car_dataModel.id + "_" + car_dataModel.valuenum);
            }
            // The car pool is told true for a new car; for an owned car it gets the id and the
            // addnum gained.
            carPoolCtrl.OnInit(true, string.Empty, 0);
        }
        else
        {
            if (isClick)
            {
                PrefsData.UpdateCarString("PlayerAllCar", car_dataModel.id.ToString(), car_dataModel.addnum);
            }
            carPoolCtrl.OnInit(false,car_dataModel.id.ToString(), car_dataModel.addnum);
        }
        // The "screenwigth" switch is a percent chance: "40" plays the ad when the random value is
        // below 40. int.Parse throws if the switch is not a whole number.
        if (Random.Range(0, 100) < int.Parse(PrefsData.GetSwitchByKey("screenwigth")))
        {
            AdManager.PlayAdRandom(600003);
        }
    }

    /// <summary>
    /// Resets play like OnClickLingqu but leaves the car pool hidden and plays no ad; the car is
    /// saved without checking isClick.
    /// </summary>
    public void OnClickBuy()
    {
        GameMainCtrl.instance.OnReStartGame();
        GameMainCtrl.instance.CityStyle();
        TrackManager.instance.SuccessAgain();
        lotteryPabel.ClearLotteryPanel();
        lotteryPabel.gameObject.SetActive(false);
        shopSaleCarCtrl.gameObject.SetActive(false);
        gameObject.SetActive(false);
        if (newObj.activeSelf) //新车添加
        {
            PrefsData.SetCarString("PlayerAllCar", car_dataModel.id + "_" + car_dataModel.valuenum);
        }
        else
        {
            PrefsData.UpdateCarString("PlayerAllCar", car_dataModel.id.ToString(), car_dataModel.addnum);
        }
    }

}
