/*
 * Bridges platform SDK callbacks to the game's UI controllers. On start it routes a stored goods
 * id into the car shop, subscribes OnEventBack to platform events, requests an ad and schedules a
 * delayed, randomly gated video ad. OnEventBack parses JSON messages for login, payment and ad
 * actions. Keyed by placement id and result code, it sets video availability flags or runs success
 * and failure handlers on the main, shop, sale and continue panels. A separate coroutine,
 * restarted through OnStartTimer, counts seconds up to a configured limit.
 */
using FrameWork.Scripts.Module;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using SDK.Scripts.Utils;
using SimpleJson;
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class AdPanelCtrl : MonoBehaviour
{
    public GameMainCtrl gameMainCtrl;
    public ShopPantlCtrl shopSpriteCtrl;
    public ContinueCtrl continueCtrl;
    /// <summary>
    /// Assigned in Awake, so when several instances exist the last one to wake is the one the
    /// instance property returns.
    /// </summary>
    protected static AdPanelCtrl s_Instance;
    /// <summary>
    /// Seconds counted by UpTimer since its last restart; it is reset to 0 on each restart and
    /// stops rising once it reaches _mostTime.
    /// </summary>
    private int _index;
    /// <summary>
    /// Upper bound for _index, reloaded from the fullscreen video switch setting on every
    /// OnStartTimer call.
    /// </summary>
    private int _mostTime;

    public static AdPanelCtrl instance =>
        s_Instance;

   private void Awake()
    {
        s_Instance = this;
    }

   private void Start()
    {
        // Only three stored goods id values open the car shop and call the matching shop method;
        // any other value skips to the subscription. The pay branch of OnEventBack handles the
        // same three ids.
        int goodsId = PrefsData.GetGoodsId();
        if (goodsId == 0x3be)
        {
            this.gameMainCtrl.OnClickCarShop();
            this.shopSpriteCtrl.OnTenRareCar();
        }
        else if (goodsId == 0x3bf)
        {
            this.gameMainCtrl.OnClickCarShop();
            this.shopSpriteCtrl.OnThridCar();
        }
        else if (goodsId == 0x3dc)
        {
            this.gameMainCtrl.OnClickCarShop();
            this.shopSpriteCtrl.OnTweentyCar();
        }
        // Subscribing here and unsubscribing in OnDestroy keeps the handler attached only while
        // this panel exists; removing a new delegate works because delegates compare equal by
        // target and method.
        GamePlat.gamePlatEvent += new BaseGamePlat.GamePlatDelegate(this.OnEventBack);
        AdManager.ReqShowAdvertismentType("1.5", 600004);
        // PlayAdMovie runs once per Start, half a second later.
        base.StartCoroutine("PlayAdMovie");
    }

   private void OnDestroy()
    {
        // Item module data is cleared when this panel is destroyed, before the platform handler is
        // removed.
        SDK.Scripts.App.GameSDK.ModuleMgr.Module<GFW_GameItemMgr>().ClearData();
        GamePlat.gamePlatEvent -= new BaseGamePlat.GamePlatDelegate(this.OnEventBack);
    }

    private IEnumerator PlayAdMovie()
    {
        yield return new WaitForSeconds(0.5f);
        // Rolls 0–99 against the AdvSwitch percentage: with AdvSwitch "30", rolls 0–29 pass, about
        // a 30% chance. int.Parse throws if the setting is not numeric. The stored video count
        // must be under three, and SetAdVideoCount runs before the video plays.
        if ((UnityEngine.Random.Range(0, 100) < int.Parse(PrefsData.GetSwitchByKey("AdvSwitch"))) && (PrefsData.GetAdVideoCount() < 3))
        {
            PrefsData.SetAdVideoCount();
            AdManager.PlayAdVideo(600008);
            AdManager.ReqShowAdvertismentType("4.2.8.9", 600008);
        }
    }

   /// <summary>
   /// Dispatches by method name. For login and pay only code 1 is handled; for action the code is
   /// read as a platActionID.
   /// </summary>
   private void OnEventBack(string methonName, int code, string msg)
    {
        if (methonName == "login")
        {
            if (code == 1)
            {
                object userId = null;
                // A direct cast, so a msg that is not a JSON object throws here, whereas the
                // action branch uses TryDeserializeObject.
                JsonObject answer = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(msg);
                if (answer.TryGetValue("userId", out userId))
                {
                    PrefsData.SetUserId(userId.ToString());
                }
                // Recommendations are requested after any successful login, whether or not a
                // userId was present.
                SDK.Scripts.App.GameSDK.ModuleMgr.Module<GFW_Recommend>().ReqRecomd();
            }
        }
        else if (methonName == "pay")
        {
            if (code == 1)
            {
                object obj4 = null;
                JsonObject obj5 = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(msg);
                if (obj5.TryGetValue("goodsid", out obj4))
                {
                    // An open sale panel is closed; otherwise, if the chocuhePanel is open, its
                    // win panel's buy handler runs. In both cases the car shop opens next.
                    if (this.gameMainCtrl.salePanel.gameObject.activeSelf)
                    {
                        this.gameMainCtrl.salePanel.gameObject.SetActive(false);
                    }
                    else if (this.gameMainCtrl.chocuhePanel.gameObject.activeSelf)
                    {
                        this.gameMainCtrl.chocuhePanel.winPanel.OnClickBuy();
                    }
                    this.gameMainCtrl.OnClickCarShop();
                    // goodsid is turned into text and then parsed, so a JSON number and a numeric
                    // string both work; a non-numeric value throws.
                    int num = int.Parse(obj4.ToString());
                    if (num == 0x3be)
                    {
                        this.shopSpriteCtrl.OnTenRareCar();
                    }
                    else if (num == 0x3bf)
                    {
                        this.shopSpriteCtrl.OnThridCar();
                    }
                    else if (num == 0x3dc)
                    {
                        this.shopSpriteCtrl.OnTweentyCar();
                    }
                }
            }
        }
        else if (methonName == "action")
        {
            // The face timing action plays the same placement that PlayAdMovie uses and requests
            // its next ad, without reading msg.
            if (code == (int)platActionID.event_FaceTiming)
            {
                AdManager.PlayAdVideo(600008);
                AdManager.ReqShowAdvertismentType("4.2.8.9", 600008);
            }
            else
            {
                object result = null;
                if (SimpleJson.SimpleJson.TryDeserializeObject(msg, out result))
                {
                    JsonObject answer = (JsonObject)result;
                    object value = null;
                    // Defaults for missing keys. int.TryParse writes 0 when parsing fails, so a
                    // present but unparsable ret becomes 0 rather than staying 1.
                    int ret = 1;
                    int adType = 1;
                    int placementId = 600004;
                    if (answer != null)
                    {
                        if (answer.TryGetValue("ret", out value))
                        {
                            int.TryParse(value.ToString(), out ret);
                        }
                        if (answer.TryGetValue("placementId", out value))
                        {
                            int.TryParse(value.ToString(), out placementId);
                        }
                        switch (((platActionID) code))
                        {
                            case platActionID.event_CreateAdvert:
                                // Unlike ret and placementId, adType uses int.Parse, which throws
                                // on a non-numeric value.
                                if (answer.TryGetValue("adType", out value))
                                {
                                    adType = int.Parse(value.ToString());
                                }
                                // For CreateAdvert, ret 1 sets the placement's flag true and any
                                // other ret sets it false. 600005 also refreshes the main node,
                                // 600001 drives the continue panel's IsCanMove and 600006 drives
                                // the shop's video flag.
                                if ((placementId == 600005) && (ret == 1))
                                {
                                    this.gameMainCtrl.SetIsCanVideo(true);
                                    this.gameMainCtrl.SetYingDeNode();
                                }
                                else if ((placementId == 600005) && (ret != 1))
                                {
                                    this.gameMainCtrl.SetIsCanVideo(false);
                                    this.gameMainCtrl.SetYingDeNode();
                                }
                                if ((placementId == 600001) && (ret == 1))
                                {
                                    this.continueCtrl.IsCanMove = true;
                                }
                                else if ((placementId == 600001) && (ret != 1))
                                {
                                    this.continueCtrl.IsCanMove = false;
                                }
                                if ((placementId == 600006) && (ret == 1))
                                {
                                    this.gameMainCtrl.shopanel.SetBoolVideo(true);
                                }
                                else if ((placementId == 600006) && (ret != 1))
                                {
                                    this.gameMainCtrl.shopanel.SetBoolVideo(false);
                                }
                                // Reached for every placement, including ones not matched above,
                                // with adType 1 when the message had none.
                                AdManager.ReqAd(ret, adType, placementId);
                                return;

                            case platActionID.event_ShowAdvert:
                                // For ShowAdvert, ret 3 runs a placement's success handler and ret
                                // 6 shows a toast and runs its failure handler. Other ret values
                                // do nothing for that placement. Placement 600005 is handled after
                                // this block.
                                if (placementId != 600005)
                                {
                                    if (placementId == 600001)
                                    {
                                        if (ret == 3)
                                        {
                                            this.continueCtrl.ContinueFunc();
                                        }
                                        else if (ret == 6)
                                        {
                                            GamePlat.DoAction(platActionID.actionShowToast, "Ad cache failed");
                                            this.continueCtrl.ReStart();
                                        }
                                        return;
                                    }
                                    if (placementId == 600006)
                                    {
                                        if (ret == 3)
                                        {
                                            this.gameMainCtrl.shopanel.OnAdvioBack();
                                        }
                                        else if (ret == 6)
                                        {
                                            GamePlat.DoAction(platActionID.actionShowToast, "Ad cache failed");
                                            this.gameMainCtrl.shopanel.OnAdvioFailBack();
                                        }
                                        // The shop placement requests its next ad after any
                                        // result, not only after 3 or 6.
                                        AdManager.ReqShowAdvertismentType("4.2.8.9", 600006);
                                        return;
                                    }
                                    if (placementId == 600007)
                                    {
                                        if (ret == 3)
                                        {
                                            this.gameMainCtrl.salePanel.OnSuccess();
                                        }
                                        else if (ret == 6)
                                        {
                                            GamePlat.DoAction(platActionID.actionShowToast, "Ad cache failed");
                                            this.gameMainCtrl.salePanel.OnAdFail();
                                        }
                                        return;
                                    }
                                    // 600008 requests a new ad only on ret 3; placements not
                                    // listed fall through to return with no action.
                                    if ((placementId == 600008) && (ret == 3))
                                    {
                                        AdManager.ReqShowAdvertismentType("4.2.8.9", 600008);
                                    }
                                    return;
                                }
                                // Placement 600005: ret 3 grants a new car. ret 6 clears the video
                                // flag, closes the again button, shows a toast and requests a
                                // fresh ad for the same placement.
                                if (ret == 3)
                                {
                                    this.gameMainCtrl.GetNewCar();
                                }
                                else if (ret == 6)
                                {
                                    this.gameMainCtrl.SetIsCanVideo(false);
                                    this.gameMainCtrl.SetYingDeNode();
                                    this.gameMainCtrl.chocuhePanel.OnCloseAgainBtn();
                                    GamePlat.DoAction(platActionID.actionShowToast, "Ad cache failed");
                                    AdManager.ReqShowAdvertismentType("4.2.8.9", 600005);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a GET query from the shared web parameters, using sceneId for both adTypes and
    /// sceneId, and sends it with OnCallBack as the handler.
    /// </summary>
    public void ReqConfig(int sceneId)
    {
        Debug.Log("看看参数日志：" + AdManager.GetWebCommon());
        StringBuilder result = new StringBuilder("http://gw.gamehost.example/game/ad/get");
        result.Append("?").Append(AdManager.GetWebCommon()).Append("&adTypes=").Append(sceneId.ToString()).Append("&sceneId=").Append(sceneId.ToString()).Append("&apiVer=1");
        Debug.Log("看看url日志：" + result);
        HttpClient.Request(result.ToString(), string.Empty, new HttpClient.WebCallBack(this.OnCallBack), "GET", true, 10);
    }

    /// <summary>
    /// Logs the outcome; on success it parses data.msg, and the cast throws if the body is not a
    /// JSON object.
    /// </summary>
    private void OnCallBack(HttpClient.WebData data)
    {
        if (!data.isSuccess)
        {
            Debuger.LogError("没有成功");
        }
        else
        {
            Debuger.LogError("成功了");
            Debuger.Log("登录回调：" + data.msg);
            JsonObject answer = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data.msg);
        }
    }

    /// <summary>
    /// Returns elapsed seconds capped at _mostTime, restarting the counter when it is idle at 0 or
    /// has hit the limit. With _mostTime 30, the first call starts it and returns 0. A call at
    /// _index 12 returns 12 and leaves it running. A call at 30 restarts it and returns 30.
    /// </summary>
    public int OnStartTimer()
    {
        this._mostTime = PrefsData.GetVideoSwitchKey((int)MobClickType.fullscreen);
        if (this._index == 0)
        {
            // Stopping by name before starting keeps at most one UpTimer running; string-based
            // StopCoroutine only matches coroutines started by name.
            base.StopCoroutine("UpTimer");
            base.StartCoroutine("UpTimer");
            return 0;
        }
        if (this._index >= this._mostTime)
        {
            base.StopCoroutine("UpTimer");
            base.StartCoroutine("UpTimer");
            return this._mostTime;
        }
        return this._index;
    }

    /// <summary>
    /// Resets _index and adds one per second until _mostTime. A _mostTime of 0 or less ends the
    /// coroutine at once with _index 0.
    /// </summary>
    private IEnumerator UpTimer()
    {
        this._index = 0;
        while (this._index < this._mostTime)
        {
            yield return new WaitForSeconds(1f);
            this._index++;
        }
    }
}
