/*
 * Runs the level-complete panel. Onint reports the win, may request an ad, hides the car-pool
 * entry and tells the track the game is not started. CityStyle then fills in the player's money,
 * caches the current level model, styles the text, and starts AddMoney. AddMoney fills the
 * progress bar step by step, then shows the car-pool entry, raises PlayerLevel by one, plays the
 * pass animation and restyles from a freshly fetched level model. OnClickWinCar hides the panel
 * and opens the lottery with the cached level's probability string.
 */
using UnityEngine;
using System.Collections;
using static SDK.Scripts.App.GameSDK;
using FrameWork.Scripts.Module;

public class SuccessCtrl : MonoBehaviour 
{
    /// <summary>
    /// OnSetFontStyle picks one of these three fonts by the level's colortype.
    /// </summary>
    public tk2dFontData nanjingFont;                //南京
    public tk2dFontData shenzhenFont;               //深圳
    public tk2dFontData guangzhouFont;              //广州

    public tk2dTextMesh guanka;                     //关卡
    public tk2dTextMesh money;                      //钱数
    public tk2dTextMesh stopCar;                    //关卡限制停车量
    public tk2dUIProgressBar ProgressBar;           //进度条
    public tk2dTextMesh progressLable;              //进度条值
    public tk2dTextMesh playerMoney;                //主角钱
    public tk2dSprite placeSprite;                  //地点图片
    public GameObject isLimitObj;                    //限制量是否显示
    public LotteryCtrl lotteryCar;                   //抽奖按钮
    public GameObject carPoolGet;                    //是否要出车池
    /// <summary>
    /// Plays once per win and hides itself through OnGuoguanComplete.
    /// </summary>
    public SkeletonAnimation guoguanAnimatio;
    public tk2dTextMesh engGuanka;
    public tk2dSprite citySprite;
    public tk2dSprite guanSprite;
    public tk2dSprite engGuanSprite;
    public tk2dSprite newCarSprite;
    /// <summary>
    /// Set once in CityStyle. AddMoney does not update it, so the lottery uses the level read
    /// before the increment.
    /// </summary>
    private LevelDataModel levelDataModel;

    void Awake()
    {
        // Fixes the English variants of the level label and new-car sprite.
        engGuanSprite.gameObject.SetActive(true);
        guanSprite.gameObject.SetActive(false);
        newCarSprite.SetSprite("xinche_eng");
    }

    public void Onint(int curMoney,int limiMoney) 
    {
        // Read before AddMoney increments it, so the report carries the level just cleared.
        int playerLevel = PrefsData.GetInt("PlayerLevel");
        ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(playerLevel, GFW_Report.ReportGameStyle.Win, GFW_Report.ReportGameId.ParkingGame);
        // No ad request while PlayerLevel is 1 or lower.
        if (PrefsData.GetInt("PlayerLevel") > 1)
        {
            AdManager.ReqShowAdvertismentType("2.9", 600002);
        }
        // The car-pool entry stays hidden until AddMoney's loop ends.
        carPoolGet.SetActive(false);
        TrackManager.instance.SetIsStartGame(false);
        CityStyle(curMoney,limiMoney);
    }

    private void CityStyle(int curMoney,int limiMoney)
    {
        playerMoney.text = PrefsData.GetPlayerInt().ToString();
        LevelDataModel levelModel = DataManager.GetDicLevelModel();
        levelDataModel = levelModel;
        OnSetFontStyle(levelModel);
        StartCoroutine(AddMoney(curMoney, limiMoney));
    }

    IEnumerator AddMoney(int curMoney,int limiMoney)
    {
        //进度条走动效果
        int tempIndex = 0;
        // Each tick, waiting 0.02 s, adds one tenth of limiMoney using integer division and clamps
        // to curMoney. With curMoney 250 and limiMoney 1000 the bar shows 100, 200, then 250.
        while (tempIndex < curMoney)
        {
            yield return new WaitForSeconds(0.02f);
            tempIndex = tempIndex + limiMoney / 10;
            if (tempIndex >= curMoney)
            {
                tempIndex = curMoney;
            }
            // The 1.0f makes this float division; integer division would show 0 until full.
            ProgressBar.Value = 1.0f * tempIndex / limiMoney;
            progressLable.text = tempIndex.ToString() + "/" + limiMoney.ToString();
        }

        carPoolGet.SetActive(true);

        // Sets the final values again, which also covers curMoney of 0 or less, when the loop
        // never runs.
        ProgressBar.Value = 1.0f * curMoney / limiMoney;
        progressLable.text = curMoney.ToString() + "/" + limiMoney.ToString();
        // The level is raised only here, after the animation. If the object is disabled before
        // this point, the coroutine stops and the level is not raised.
        PrefsData.SetInt("PlayerLevel", PrefsData.GetInt("PlayerLevel") + 1);
        // Fetched after the increment and used only for restyling; the levelDataModel field keeps
        // the earlier model.
        LevelDataModel levelModel = DataManager.GetDicLevelModel();

        guoguanAnimatio.gameObject.SetActive(true);
        // Track 0, not looping, so Complete fires once per play.
        guoguanAnimatio.state.SetAnimation(0, "animation", false);
        // The handler is taken off before it is added, so repeated wins do not stack handlers.
        guoguanAnimatio.state.Complete -= OnGuoguanComplete;
        guoguanAnimatio.state.Complete += OnGuoguanComplete;

        OnSetFontStyle(levelModel);
    } 

    private void OnGuoguanComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        guoguanAnimatio.gameObject.SetActive(false);
    }
 
    private void OnClickWinCar() 
    {
        gameObject.SetActive(false);
        lotteryCar.gameObject.SetActive(true);
        // Passes the probability string unparsed.
        lotteryCar.OnInit(levelDataModel.probability, true);
    }

    private void OnSetFontStyle(LevelDataModel levelModel)
    {
        // Only "1", "2" and "3" change the fonts; any other value keeps the previous fonts but
        // still sets the sprites and texts below.
        if (levelModel.colortype == "1") //深圳
        {
            guanka.font = shenzhenFont;
            money.font = shenzhenFont;
            engGuanka.font = shenzhenFont;
            // A negative limit hides the limit display, and the stopCar font is changed only when
            // it is shown.
            if (levelModel.limitcar < 0)
            {
                isLimitObj.SetActive(false);
            }
            else
            {
                isLimitObj.SetActive(true);
                stopCar.font = shenzhenFont;
            }

        } else if (levelModel.colortype == "2") //南京
        {
            guanka.font = nanjingFont;
            money.font = nanjingFont;
            engGuanka.font = nanjingFont;
            if (levelModel.limitcar < 0)
            {
                isLimitObj.SetActive(false);
            }
            else
            {
                isLimitObj.SetActive(true);
                stopCar.font = nanjingFont;
            }

        }
        else if (levelModel.colortype == "3") //广州
        {
            guanka.font = guangzhouFont;
            money.font = guangzhouFont;
            engGuanka.font = guangzhouFont;
            if (levelModel.limitcar < 0)
            {
                isLimitObj.SetActive(false);
            }
            else
            {
                isLimitObj.SetActive(true);
                stopCar.font = guangzhouFont;
            }

        }
        // For example, cityid "5" gives sprite "cityEng_5"; the level sprites use colortype the
        // same way.
        citySprite.SetSprite("cityEng_" + levelModel.cityid);
        // Reads PlayerLevel at the moment of the call, so the call at the end of AddMoney shows
        // the raised number.
        engGuanka.text = PrefsData.GetInt("PlayerLevel").ToString();
        engGuanSprite.SetSprite("Level_" + levelModel.colortype);
        placeSprite.SetSprite("level_bj"+levelModel.colortype);
        // The shown reward comes from DataManager.passLevelMoney, not from the passmoney field.
        money.text = DataManager.passLevelMoney().ToString();
        stopCar.text = levelModel.limitcar.ToString();
    }

}
