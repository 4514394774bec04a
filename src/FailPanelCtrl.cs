/*
 * Drives the level-failed panel. It reports the failure, shows the money earned against the
 * level's target, and restyles the text for the current level's city. Onint is the entry point and
 * ends in CityStyle, which fetches the level row from DataManager and passes it to OnSetFontStyle.
 * OnClickAgain may play an ad, always restarts through GameMainCtrl and TrackManager, and may then
 * open the sale panel.
 */
using FrameWork.Scripts.Module;
using System;
using SDK.Scripts.App;
using UnityEngine;

public class FailPanelCtrl : MonoBehaviour
{
    public tk2dFontData nanjingFont;
    public tk2dFontData shenzhenFont;
    public tk2dFontData guangzhouFont;

    public tk2dTextMesh guanka;
    public tk2dTextMesh money;
    public tk2dTextMesh stopCar;

    public tk2dUIProgressBar ProgressBar;
    public tk2dTextMesh progressLable;

    public tk2dTextMesh playerMoney;

    public tk2dSprite placeSprite;

    public GameObject isLimitObj;

    public tk2dTextMesh engGuanka;
    public tk2dSprite citySprite;
    public tk2dSprite guanSprite;
    public tk2dSprite engGuanSprite;

    public tk2dSprite againStart;


    public SalePanelCtrl salePanelCtrl;

    void Awake()
    {
        this.engGuanSprite.gameObject.SetActive(true);
        this.guanSprite.gameObject.SetActive(false);
        this.againStart.SetSprite("zaishiyici_eng");
    }

    public void Onint(int curMoney, int limiMoney)
    {
        int playerLevel = PrefsData.GetInt("PlayerLevel");
        GameSDK.ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(playerLevel, GFW_Report.ReportGameStyle.Fail, GFW_Report.ReportGameId.ParkingGame);

        // Multiplying by 1f makes this a float ratio: 300 of 500 gives 0.6, with the label
        // "300/500". A limiMoney of 0 gives a float infinity or NaN rather than an exception.
        ProgressBar.Value = (1f * curMoney) / limiMoney;
        progressLable.text = curMoney.ToString() + "/" + limiMoney.ToString();
        CityStyle();
    }


    private void CityStyle()
    {
        playerMoney.text = PrefsData.GetPlayerInt().ToString();
        LevelDataModel localLevelModel = DataManager.GetDicLevelModel();
        OnSetFontStyle(localLevelModel);
    }

    private void OnSetFontStyle(LevelDataModel levelModel)
    {

        // Only "1", "2" and "3" change fonts; any other colortype keeps the fonts from the
        // previous call. A negative limitcar hides isLimitObj, and stopCar's font is set only when
        // that object is shown.
        if (levelModel.colortype == "1")
        {
            this.guanka.font = shenzhenFont;
            this.money.font = shenzhenFont;
            this.engGuanka.font = shenzhenFont;
            if (levelModel.limitcar<0)
            {
                isLimitObj.SetActive(false);
            }
            else
            {
                isLimitObj.SetActive(true);
                this.stopCar.font = shenzhenFont;
            }
        }
        else if (levelModel.colortype == "2")
        {
            this.guanka.font = nanjingFont;
            this.money.font = nanjingFont;
            this.engGuanka.font = nanjingFont;


            if (levelModel.limitcar < 0)
            {
                isLimitObj.SetActive(false);
            }
            else
            {
                isLimitObj.SetActive(true);
                this.stopCar.font = nanjingFont;
            }
        }
        else if (levelModel.colortype == "3")
        {
            this.guanka.font = guangzhouFont;
            this.money.font = guangzhouFont;
            this.engGuanka.font = guangzhouFont;

            if (levelModel.limitcar < 0)
            {
                isLimitObj.SetActive(false);
            }
            else
            {
                isLimitObj.SetActive(true);
                this.stopCar.font = guangzhouFont;
            }
        }
        // These lines run for every colortype and build sprite names from cityid and colortype.
        this.citySprite.SetSprite("cityEng_" + levelModel.cityid);

        this.engGuanka.text = PrefsData.GetInt("PlayerLevel").ToString();

        this.engGuanSprite.SetSprite("Level_" + levelModel.colortype);
        this.placeSprite.SetSprite("level_bj" + levelModel.colortype);
        this.money.text = DataManager.passLevelMoney().ToString();
        this.stopCar.text = levelModel.limitcar.ToString();
    }


    private void OnClickAgain()
    {
        // Random.Range with int arguments excludes the maximum, so it gives 0–99, and a switch
        // value of "30" means a 30-in-100 chance. A value that int.Parse cannot read throws before
        // the restart.
        int randIndex = UnityEngine.Random.Range(0, 100);
        if (randIndex < int.Parse(PrefsData.GetSwitchByKey("screenwigth")))
        {
            AdManager.PlayAdRandom(600003);
        }
        // The restart runs whatever the two draws give. If the sale panel is chosen, it opens
        // after the restart.
        OnAliveGame();
        int randNum = UnityEngine.Random.Range(0, 100);
        if (randNum < int.Parse(PrefsData.GetSwitchByKey("biShang")))
        {
            salePanelCtrl.gameObject.SetActive(true);
            salePanelCtrl.OnInit();

        }
    }


    private void OnAliveGame()
    {
        // GameMainCtrl.OnReStartGame shows the main panel before CityStyle refreshes it for the
        // current level.
        this.gameObject.SetActive(false);
        GameMainCtrl.instance.OnReStartGame();
        TrackManager.instance.FailGameAgain();
        GameMainCtrl.instance.CityStyle();
    }

}
