/*
 * Revive screen shown when a level fails. OnInit either shows coin progress, remaining car spaces
 * and a ten-second countdown, or, once a revive has been used, goes straight to the fail panel. An
 * available ad (OnContinue) plays, and ContinueFunc resumes play; no ad or the countdown running
 * out leads to ReStart, which reports the fail and may show an ad or the sale panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FrameWork.Scripts.Module;

/*车库车位，继续游戏界面
 */
public class ContinueCtrl : MonoBehaviour
{
    public tk2dUIProgressBar ProgressBar;
    public tk2dTextMesh progressLable, carNumLable;//消失的部分下雨的小格，车库车位数显示
    public Image downImage;
    public FailPanelCtrl failPanel;
    public tk2dSprite titleSprite, aliveSprite, noThankSprite, carNumSprite;
    public SalePanelCtrl salePanelCtrl;
    /// <summary>
    /// isFirstUp is set once a revive has been used; the next OnInit then goes straight to the fail
    /// panel.
    /// </summary>
    private bool isFirstUp, isCanMove;// 广告是否已经关闭 isCanMove广告是否请求成功
    public bool IsCanMove
    {
        get { return isCanMove; }
        set { isCanMove = value; }
    }
    void Awake()
    {
        titleSprite.SetSprite("cn_Continue_eng");
        aliveSprite.SetSprite("fuhuo_eng");
        noThankSprite.SetSprite("buyongle_eng");
        carNumSprite.SetSprite("daojishi_eng");
    }
    /*车库车位，继续游戏界面初始化
     *界面背景的标签显示初始化，
     * 显示剩余车位*/
    public void OnInit(int carNum, int aimsCoin, int curCoin)
    {
        if (isFirstUp)//广告已经关闭开始游戏
        {
            StopCoroutine("TimeDownEnd");
            failPanel.gameObject.SetActive(true);
            gameObject.SetActive(false);
            failPanel.Onint(curCoin, aimsCoin);
        }
        else
        {
            AdManager.ReqShowAdvertismentType("2.4.9", 600001);
            if (carNum <= 0)
            {
                // With no spaces left the counter is hidden but its text is still set to 0, since
                // ContinueFunc parses this label.
                carNumLable.transform.parent.gameObject.SetActive(false);
                carNumLable.text = "0";
            }
            else
            {
                carNumLable.transform.parent.gameObject.SetActive(true);
                carNumLable.text = carNum.ToString();
            }
            progressLable.text = curCoin + "/" + aimsCoin;
            // 1f * forces float division: 30 of 120 coins gives 0.25, where integer division would
            // give 0.
            ProgressBar.Value = 1f * curCoin / aimsCoin;
            OnStartDownTime();
        }
    }

    private void OnStartDownTime()
    {
        // Stopping first keeps only one countdown running when OnInit repeats.
        StopCoroutine("TimeDownEnd");
        StartCoroutine("TimeDownEnd");
    }

    private IEnumerator TimeDownEnd()
    {
        downImage.fillAmount = 1;
        int currTime = 10;
        // The fill drops a tenth each second, 1.0, 0.9 ... 0.1; after the tenth wait currTime
        // reaches 0 and ReStart runs.
        while (currTime > 0)
        {
            downImage.fillAmount = currTime / 10f;
            yield return new WaitForSeconds(1f);
            currTime--;
            if (currTime <= 0)
            {
                ReStart();
            }
        }
    }
    public void OnBackStyle()
    {
        isFirstUp = false;
    }
   /*请求广告*/
    void OnContinue()
    {
        // isCanMove is set from outside through IsCanMove; without it a toast is shown and the
        // level restarts at once.
        if (isCanMove)
        {
            StopCoroutine("TimeDownEnd");
            AdManager.PlayAdVideo(600001);
        }
        else
        {
            SDK.Scripts.App.GameSDK.GamePlat.DoAction(SDK.Scripts.Plat.platActionID.actionShowToast, "Ad cache failed");
            ReStart();
        }
    }
    /*继续游戏函数
     */
    public void ContinueFunc()
    {
        // Marks the revive as used so the next OnInit skips to the fail panel; OnBackStyle and
        // ReStart clear it.
        isFirstUp = true;
        StopCoroutine("TimeDownEnd");
        GameMainCtrl.instance.OnContinueStartGame();
        TrackManager.instance.FailGameAgain();
        GameMainCtrl.instance.CityStyle();
        TrackManager.instance.SetIsStartGame(true);//允许游戏开始
        GameMainCtrl.instance.OnAddLimitCar(int.Parse(carNumLable.text));//停车场一些初始化()
    }
    /*重新开始函数
     *
     */
    public void ReStart()
    {
        int currLevel = PrefsData.GetInt("PlayerLevel");
        SDK.Scripts.App.GameSDK.ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(currLevel, GFW_Report.ReportGameStyle.Fail, GFW_Report.ReportGameId.ParkingGame);
        // Random.Range(0, 100) yields 0 to 99, so a switch value of 30 plays the ad about 30% of
        // the time; the same rule gates the sale panel below.
        if (Random.Range(0, 100) < int.Parse(PrefsData.GetSwitchByKey("screenwigth")))//是否有进入余光告
        {
            AdManager.PlayAdRandom(600003);//余光告
        }
        isFirstUp = false;
        StopCoroutine("TimeDownEnd");
        GameMainCtrl.instance.OnReStartGame();
        TrackManager.instance.FailGameAgain();
        GameMainCtrl.instance.CityStyle();


        
        if (Random.Range(0, 100) < int.Parse(PrefsData.GetSwitchByKey("biShang")))
        {
            salePanelCtrl.gameObject.SetActive(true);
            salePanelCtrl.OnInit();
        }
    }
}
