/*
 * Runs the main menu of the parking game and relays calls between the play scene, the car
 * controller and the menu's side panels. Awake registers the instance that other controllers read
 * and caches the current level row through CityStyle; OnClickPanel then hands that row to
 * gameSceneCtl to begin a level. Switch values from PrefsData decide whether the web ad button and
 * gift panel appear and how the config panel opens. OnReStartGame and OnContinueStartGame swap
 * which of this panel, continueCtrl, carPoolCtrl and gameSceneCtl are active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using FrameWork.Scripts.Module;
using SDK.Scripts.App;
using SDK.Scripts.Plat;
using SDK.Scripts.Utils;
using UnityEngine;

public class GameMainCtrl : MonoBehaviour
{
    public tk2dFontData nanjingFont;
    public tk2dFontData shenzhenFont;
    public tk2dFontData guangzhouFont;

    public tk2dTextMesh guanka;
    public tk2dTextMesh money;
    public tk2dTextMesh stopCar;

    public GameObject isLimitObj;
    public tk2dTextMesh playerMoney;

    public tk2dSprite placeSprite;
    public tk2dSprite soundSprite;

    public CarPoolCtrl carPoolCtrl;

    public GameSceneCtrl gameSceneCtl;

    public ContinueCtrl continueCtrl;

    public CarControl carControl;

    public TipsCtrl carTipsCtrl;

    public ConfigPanelCtrl configPanelCtrl;

    public GuildPanelCtrl guildPanelCtrl;

    public LotteryCtrl chocuhePanel;
    public GameObject yingcheBtn;
    public ShopPantlCtrl shopanel;

    public SalePanelCtrl salePanel;

    /// <summary>
    /// Set by CityStyle and read by OnClickPanel, OnShowContinue and GetNewCar.
    /// </summary>
    private LevelDataModel localLevelModel;

    /// <summary>
    /// Null until Awake has run; a later Awake on another instance replaces it.
    /// </summary>
    public static GameMainCtrl instance
    {
        get { return s_Instance; }
    }

    protected static GameMainCtrl s_Instance;

    /// <summary>
    /// Decides whether yingcheBtn is shown. A change takes effect at the next OnEnable or
    /// SetYingDeNode call.
    /// </summary>
    private bool isCanVideo;

    public tk2dTextMesh engGuanka;
    public tk2dSprite citySprite;
    public tk2dSprite guanSprite;
    public tk2dSprite engGuanSprite;

    public tk2dSprite tuichuSprite;
    public tk2dSprite chekuSprite;
    public tk2dSprite clickStartSprite;
    public tk2dSprite advioGame;
    public tk2dSprite carShopIcon;

    public GameObject guanggaoBtn;
    public GameObject adGamePanel;
    public GameObject adGiftPanel;

    public void SetIsCanVideo(bool isCanValue)
    {
        this.isCanVideo = isCanValue;
    }

    public bool GetIsCanVideo()
    {
        return this.isCanVideo;
    }

    void Awake()
    {
        s_Instance = this;
        // Fills localLevelModel here so it is set before Start or any click reads it.
        CityStyle();
        this.tuichuSprite.SetSprite("tuichuanjn_eng");
        this.chekuSprite.SetSprite("chekuIcon_eng");
        this.clickStartSprite.SetSprite("dianjikaishi_eng");

        this.engGuanSprite.gameObject.SetActive(true);
        this.guanSprite.gameObject.SetActive(false);
        this.advioGame.SetSprite("yingxinche_eng");
        this.carShopIcon.SetSprite("shop_eng");
    }


    void OnEnable()
    {
        this.yingcheBtn.SetActive(this.isCanVideo);
    }

    private IEnumerator StartChouChe()
    {

        yield return new WaitForSeconds(1f);
        AdManager.ReqShowAdvertismentType("4.2.8.9", 600005);

    }


    //设置赢车按钮
    public void SetYingDeNode()
    {
        this.yingcheBtn.SetActive(this.isCanVideo);
    }

    void Start()
    {
        string url = PrefsData.GetSwitchByKey("WebItemScene");
        // A switch value of 10 characters or fewer hides both the ad button and the gift panel.
        if (url.Length > 10)
        {

            int playerLevel = PrefsData.GetInt("PlayerLevel");
            int count = PrefsData.GetAdGiftCount();
            // The gift panel appears only past level 1 while GetAdGiftCount is below 3, and
            // SetAdGiftCount is called each time it appears.
            if (playerLevel > 1 && count < 3)
            {
                PrefsData.SetAdGiftCount();
                adGiftPanel.SetActive(true);
            }
            else
            {
                adGiftPanel.SetActive(false);
            }
            this.guanggaoBtn.SetActive(true);

        }
        else
        {
            this.guanggaoBtn.SetActive(false);
            this.adGiftPanel.SetActive(false);
        }

        OnSetSoundSprite();
        // The coroutine makes its ad request one second after Start.
        StartCoroutine("StartChouChe");
    }


    private void OnClickAdGift()
    {
        this.adGiftPanel.SetActive(false);
        OnClickSelfAdSwitch();
    }

    private void OnCloseAdGift()
    {
        this.adGiftPanel.SetActive(false);

    }


    private void OnClickSelfAdSwitch()
    {
        GameSDK.ModuleMgr.Module<GFW_Report>().SendAdClickEvent("ParkingStartGame", "Hall");
        string url = PrefsData.GetSwitchByKey("WebItemScene");
        // Both sizes come from the screen; on a 1080×1920 screen, x = 1080·7/72 = 105, y =
        // 1920·35/256 = 262.5, web_height = 1080·29/36 = 870 and web_width = 1920·93/128 = 1395.
        // web_height is passed third and web_width fourth. The integer products are formed before
        // the float division.
        float web_width = Screen.height * 93 / 128f;
        float web_height = Screen.width * 29 / 36f;
        SDK.Scripts.Utils.Util.DoWebView(url, Screen.width * 7 / 72f, Screen.height * 35 / 256f, web_height, web_width);
        this.adGamePanel.SetActive(true);
    }

    private void OnSetSoundSprite()
    {
        // With music on, this also starts the background music, so Start plays it whenever the
        // preference is set.
        if (PrefsData.BgMusic)
        {
            this.soundSprite.SetSprite("soundOpen_eng");
            SoundManager.GetInstance().PlayBgm();
        }
        else
        {
            this.soundSprite.SetSprite("soundClose_eng");
        }
    }

    private void OnClickSoundBtn()
    {
        // Turning music off also stops other audio. The preference is written before
        // OnSetSoundSprite, which reads it to pick the sprite.
        if (PrefsData.BgMusic)
        {
            SoundManager.GetInstance().StopBgm();
            SoundManager.GetInstance().StopOtherAudio();
            PrefsData.BgMusic = false;
            OnSetSoundSprite();
        }
        else
        {
            SoundManager.GetInstance().PlayBgm();
            PrefsData.BgMusic = true;
            OnSetSoundSprite();
        }
    }

    /// <summary>
    /// 配置面板
    /// </summary>
    public void OpenConfigPanel()
    {
        // Returns at once if the panel is already open, so the ad request and OnOpen run only once
        // per opening.
        if (this.configPanelCtrl.gameObject.activeSelf)
        {
            return;
        }
        string allUserMatch = PrefsData.GetSwitchByKey("AllUserMatch");
        // A switch value containing "|" or "-" opens the panel straight away. Otherwise the
        // platform's exit callback decides, and an answer of "1" leaves the panel closed.
        if (allUserMatch.Contains("|"))
        {
            AdManager.ReqShowAdvertismentType("2.9", 600002);
            this.configPanelCtrl.gameObject.SetActive(true);
            this.configPanelCtrl.OnOpen();
        }
        else if (allUserMatch.Contains("-"))
        {
            AdManager.ReqShowAdvertismentType("2.9", 600002);
            this.configPanelCtrl.gameObject.SetActive(true);
            this.configPanelCtrl.OnOpen();
        }
        else
        {
            string exitAnswer = GameSDK.GamePlat.DoAction(platActionID.actionExitGameCallBack, string.Empty);
            if (!exitAnswer.Equals("1"))
            {
                AdManager.ReqShowAdvertismentType("2.9", 600002);
                this.configPanelCtrl.gameObject.SetActive(true);
                this.configPanelCtrl.OnOpen();
            }
        }
    }

    void OnClickPanel()
    {
        GameSDK.ModuleMgr.Module<GFW_Report>().SendStandStartGame();
        int playerLevel = PrefsData.GetInt("PlayerLevel");
        GameSDK.ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(playerLevel, GFW_Report.ReportGameStyle.Start, GFW_Report.ReportGameId.ParkingGame);

        this.gameObject.gameObject.SetActive(false);
        TrackManager.instance.SetIsStartGame(true);
        // Without a cached level row, the menu still hides but the scene is neither activated nor
        // initialized.
        if (this.localLevelModel != null)
        {
            this.gameSceneCtl.gameObject.SetActive(true);
            gameSceneCtl.OnInit(this.localLevelModel);
        }

        // The value returned by AdPanelCtrl's timer is passed on to AdManager.AddIndex.
        int time = AdPanelCtrl.instance.OnStartTimer();
        AdManager.AddIndex(time, 600003);
    }

    /// <summary>
    /// FailPanelCtrl calls this after a restart. It reads PlayerLevel again, so a level change
    /// shows up in the money, fonts and cached row.
    /// </summary>
    public void CityStyle()
    {
        playerMoney.text = PrefsData.GetPlayerInt().ToString();
        LevelDataModel localLevelModel = DataManager.GetDicLevelModel();
        this.localLevelModel = localLevelModel;
        OnSetFontStyle(localLevelModel);
    }


    public void OnShowCarTips(int killType, Vector3 carPosition, int paramMoney)
    {
        carTipsCtrl.OnShow(killType, carPosition, paramMoney);
    }

    private void OnClickCarPool()
    {
        this.carPoolCtrl.gameObject.SetActive(true);
        carPoolCtrl.OnInit(false, string.Empty, 0);
    }

    public void OnClickCarShop()
    {
        this.shopanel.gameObject.SetActive(true);
        AdManager.ReqShowAdvertismentType("4.2.8.9", 600006);
        this.shopanel.OnCreatorItem();
    }

    private void OnBackClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// Follows the same rules as the fail panel: only colortype "1" to "3" change fonts, and a
    /// negative limitcar hides isLimitObj and skips stopCar's font.
    /// </summary>
    private void OnSetFontStyle(LevelDataModel levelModel)
    {

        if (levelModel.colortype == "1")
        {
            this.guanka.font = shenzhenFont;
            this.money.font = shenzhenFont;
            this.engGuanka.font = shenzhenFont;
            if (levelModel.limitcar < 0)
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

        this.citySprite.SetSprite("cityEng_" + levelModel.cityid);
        this.engGuanka.text = PrefsData.GetInt("PlayerLevel").ToString();
        this.engGuanSprite.SetSprite("Level_" + levelModel.colortype);
        this.placeSprite.SetSprite("level_bj" + levelModel.colortype);
        this.money.text = DataManager.passLevelMoney().ToString();
        this.stopCar.text = levelModel.limitcar.ToString();
    }

    public void OnShowContinue()
    {
        // Runs only while the continue panel is inactive, so repeated calls do not set it up
        // again.
        if (!continueCtrl.gameObject.activeSelf)
        {
            continueCtrl.gameObject.SetActive(true);
            string textMoney = this.gameSceneCtl.GetMoneyText();
            // The text must hold two integers split by '/', or the indexing or int.Parse throws.
            // For "300/500", the call passes 500 second and 300 third.
            string[] strM = textMoney.Split('/');
            if (this.localLevelModel != null)
            {
                // A limitcar of 0 or less passes 0; otherwise Random.Range(3, 9) gives 3 to 8.
                // With no cached level row, the panel is shown but not initialized.
                if (this.localLevelModel.limitcar <= 0)
                {
                    continueCtrl.OnInit(0, int.Parse(strM[1]), int.Parse(strM[0]));
                }
                else
                {
                    int randNum = UnityEngine.Random.Range(3, 9);
                    continueCtrl.OnInit(randNum, int.Parse(strM[1]), int.Parse(strM[0]));
                }
            }
        }
    }

    /// <summary>
    /// From here to OnButtonUp, each method forwards to carControl, gameSceneCtl or guildPanelCtrl.
    /// Only OnGuildPanel1 also calls SetLeftOrRight(false) first, and the out flags come straight
    /// from gameSceneCtl.
    /// </summary>
    public void PliceComing()
    {
        carControl.MovePoliceCar();
    }

    public void OnGuildPanel1()
    {
        carControl.SetLeftOrRight(false);
        guildPanelCtrl.OnShowPanel1();
    }

    public void OnShowPanel2()
    {
        guildPanelCtrl.OnShowPanel2();
    }

    public void OnClickGuild2()
    {
        guildPanelCtrl.Panel2Click();
    }

    public void OnSetCar(out bool isFinish)
    {
        gameSceneCtl.OnSetCar(out isFinish);
    }

    public void OnAddMoney(int moneyNum, out bool isFinish)
    {
        gameSceneCtl.OnAddMoney(moneyNum, out isFinish);
    }

    public void OnAddLimitCar(int addCarNum)
    {
        gameSceneCtl.OnAddLimitCar(addCarNum);
    }

    public void SetDead(bool paramDead)
    {
        carControl.SetDead(paramDead);
    }

    public void SetStop(bool paramStop)
    {
        carControl.SetStop(paramStop);
    }

    public void OpenSmoke()
    {
        carControl.OpenSmoke();
    }

    public void OnButtonUp()
    {
        carControl.OnButtonUp();
    }

    /// <summary>
    /// Shows the menu and hides the other screens, while OnContinueStartGame below does the reverse
    /// for the menu and scene. continueCtrl.OnBackStyle runs before that panel is deactivated.
    /// </summary>
    public void OnReStartGame()
    {
        continueCtrl.OnBackStyle();
        this.gameObject.SetActive(true);
        this.continueCtrl.gameObject.SetActive(false);
        carPoolCtrl.gameObject.SetActive(false);
        gameSceneCtl.gameObject.SetActive(false);
    }

    public void OnContinueStartGame()
    {
        this.gameObject.SetActive(false);
        this.continueCtrl.gameObject.SetActive(false);
        carPoolCtrl.gameObject.SetActive(false);
        gameSceneCtl.gameObject.SetActive(true);
    }

    public void OnClickChouChe()
    {
        AdManager.PlayAdVideo(600005);

    }

    //互动视频心车
    public void GetNewCar()
    {
        AdManager.ReqShowAdvertismentType("4.2.8.9", 600005);
        this.chocuhePanel.gameObject.SetActive(true);
        // Needs localLevelModel, which Awake's CityStyle sets; a null row throws here.
        this.chocuhePanel.OnInit(this.localLevelModel.probability, false);

    }
}
