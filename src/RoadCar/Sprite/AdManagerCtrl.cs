/*
 * Connects platform ad events to the game's continue, win and fail panels. On Start it subscribes
 * to GamePlat.gamePlatEvent and requests the placement 700005 ad; OnDestroy hides that ad and
 * unsubscribes. OnEventBack handles only "action" events. It reads "ret" and "placementId" from
 * the JSON message, then either sets whether a panel may move or, once a show result arrives,
 * grants the doubled or plain reward. OnStartTimer and the UpTimer coroutine share _index and
 * _mostTime as a whole-second counter, whose limit is read from PrefsData for
 * MobClickType.fullscreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using SimpleJson;
using RoadCar;

namespace RoadCar.Sprite
{
    public class AdManagerCtrl : MonoBehaviour
    {
        /// <summary>
        /// Static singleton assigned in Awake, so it is null before any Awake runs and points at
        /// the most recently awoken instance.
        /// </summary>
        protected static AdManagerCtrl s_Instance = null;
        public static AdManagerCtrl instance
        {
            get
            {
                return s_Instance;
            }
        }
        /// <summary>
        /// Seconds counted by UpTimer since its last restart; it stops rising once it equals
        /// _mostTime.
        /// </summary>
        private int _index = 0;
        private int _mostTime = 0;
        /// <summary>
        /// The three panels are dereferenced without null checks whenever their placement id
        /// arrives, so they must be assigned in the inspector.
        /// </summary>
        public ContinuePanelCtrl continueSprite;//继续精灵
        public WinPanelCtrl winCtrlSprite;
        public FailPanelCtrl failCtrlSprite;
        
        void Awake()
        {
            s_Instance = this;
        }
        // Use this for initialization
        void Start()
        {
            // Paired with the removal in OnDestroy, so a destroyed instance is not left on the
            // static event.
            GamePlat.gamePlatEvent += OnEventBack;
            AdManager.ReqShowAdvertismentType("1.5", 700005);
        }

        private void OnEventBack(string methodName, int code, string msg)
        {
            if (methodName == "action")
            {
                // The face-timing event carries no JSON and goes straight to playing and
                // requesting placement 700004.
                if (code == (int)platActionID.event_FaceTiming)
                {
                    AdManager.PlayAdVideo(700004);
                    AdManager.ReqShowAdvertismentType("4.2.8.9", 700004);
                }
                else
                {
                    object result = null;
                    // A message that does not parse as JSON is ignored entirely.
                    bool parsed = SimpleJson.SimpleJson.TryDeserializeObject(msg, out result);
                    if (parsed)
                    {
                        JsonObject jsonVal = (JsonObject)result;

                        object target = null;
                        // These defaults apply when a key is absent. A key that is present but not
                        // numeric overwrites the default with 0, because int.TryParse writes 0
                        // when it fails.
                        int state = (int)AdState.none;
                        int adType = 1;
                        int placementId = 600004;
                        if (jsonVal != null)
                        {
                            if (jsonVal.TryGetValue("ret", out target)) int.TryParse(target.ToString(), out state);
                            if (jsonVal.TryGetValue("placementId", out target)) int.TryParse(target.ToString(), out placementId);
                           
                            // Only the create and show events are handled; any other action code
                            // falls through with no effect.
                            switch ((platActionID)code)
                            {
                                case platActionID.event_CreateAdvert:
                                    if (jsonVal.TryGetValue("adType", out target)) adType = int.Parse(target.ToString());
                                    // For placements 700001, 700002 and 700006, a "ret" of 1 lets
                                    // the matching panel move and any other state stops it. ReqAd
                                    // is then forwarded for every placement. For example,
                                    // placement 700002 with ret 0 sets winCtrlSprite.IsCanMove to
                                    // false and then calls ReqAd(0, 1, 700002).
                                    if (placementId == 700001 && state == 1)
                                    {
                                        continueSprite.IsCanMove = true;
                                    }   
                                    else if (placementId == 700001 && state != 1)
                                    {
                                        continueSprite.IsCanMove = false;
                                    }
                                      
                                    if (placementId == 700002 && state == 1)
                                    {
                                        winCtrlSprite.IsCanMove = true;
                                    }
                                       
                                    else if (placementId == 700002 && state != 1)
                                    {
                                        winCtrlSprite.IsCanMove = false;
                                    }
                                    
                                    if (placementId == 700006 && state == 1)
                                    {
                                        failCtrlSprite.IsCanMove = true;
                                    }
                                    else if (placementId == 700006 && state != 1)
                                    {
                                        failCtrlSprite.IsCanMove = false;
                                    }
                                    AdManager.ReqAd(state, adType, placementId);
                                    break;
                                // A loaded ad grants the panel's bonus path, and a failed ad shows
                                // a toast and takes the plain path. Any other state, or an
                                // unmatched placement, does nothing.
                                case platActionID.event_ShowAdvert:
                                    if (placementId == 700001)
                                    {
                                        if (state == (int)AdState.loaded)
                                        {
                                            continueSprite.AdAlive();
                                        }
                                        else if (state == (int)AdState.failed)
                                        {
                                            GamePlat.DoAction(platActionID.actionShowToast, "广告缓存失败");
                                            continueSprite.JumpOver();
                                        }
                                    }
                                    else if (placementId == 700006)
                                    {
                                        if (state == (int)AdState.loaded)
                                        {
                                            failCtrlSprite.ReciveDoubleWinMoney();
                                        }
                                        else if (state == (int)AdState.failed)
                                        {
                                            GamePlat.DoAction(platActionID.actionShowToast, "广告缓存失败");
                                            failCtrlSprite.ReciveWinMoney();
                                        }
                                    }
                                    else if (placementId == 700002)
                                    {
                                        if (state == (int)AdState.loaded)
                                        {
                                            winCtrlSprite.ReciveDoubleWinMoney();
                                        }
                                        else if (state == (int)AdState.failed)
                                        {
                                            GamePlat.DoAction(platActionID.actionShowToast, "广告缓存失败");
                                            winCtrlSprite.ReciveWinMoney();
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the counter is idle at 0, it starts UpTimer and returns 0. If the counter has reached
        /// the limit, it restarts UpTimer and returns the limit. Otherwise it returns the elapsed
        /// seconds without restarting. With a limit of 30, a call at 12 s returns 12, and a call at
        /// 30 s restarts the count and returns 30. A limit of 0 makes the coroutine end at once, so
        /// every call returns 0.
        /// </summary>
        public int OnStartTimer()
        {
            _mostTime = PrefsData.GetVideoSwitchKey2((int)MobClickType.fullscreen);
            if (_index == 0)
            {
                // Stopping before starting keeps a single UpTimer running. Both calls use the
                // string form because StopCoroutine by name only stops coroutines that were
                // started by name.
                base.StopCoroutine("UpTimer");
                base.StartCoroutine("UpTimer");
                return 0;
            }
            else
            {
                if (_index >= _mostTime)
                {
                    base.StopCoroutine("UpTimer");
                    base.StartCoroutine("UpTimer");
                    return _mostTime;
                }
                else
                {
                    return _index;
                }
            }
        }

        IEnumerator UpTimer()
        {
            // Resets on every start. WaitForSeconds uses scaled time, so the count stalls while
            // Time.timeScale is 0.
            _index = 0;
            while (_index < _mostTime)
            {
                yield return new WaitForSeconds(1.0f);
                _index++;
            }
        }

        void OnDestroy()
        {
            // Hides the ad requested in Start.
            AdManager.ReqHideAd(700005);
            GamePlat.gamePlatEvent -= OnEventBack;
        }
    }
}
