/*
 * Handles the header and settings panel: the sound and vibration toggles, help, and the quit flow.
 * Awake registers the static instance and sets both toggle sprites from the saved preferences.
 * Quitting depends on the "AllUserMatch" switch string. If it contains '|' or '-', the in-game
 * quit panel opens and, on confirm, the "Hall" scene loads through a loading prefab. Any other
 * value asks the platform first and quits the application on confirm.
 */
using static SDK.Scripts.App.GameSDK;
using UnityEngine;
using SDK.Scripts.Plat;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 头部控制
    /// </summary>

    public class TopControl : MonoBehaviour
    {
        public GameObject settingPanel;
        public tk2dSprite soundSprite;
        public tk2dSprite shakeSprite;
        public GameObject helpObj;
        public GameObject quitObj;
        protected static TopControl s_Instance;
        public static TopControl instance { get { return s_Instance; } }
        void Awake()
        {
            s_Instance = this;
            if (PrefsData.BgMusic)
            {
                soundSprite.SetSprite("soundopen");
            }
            else
            {
                soundSprite.SetSprite("soundguan");
            }

            if (PrefsData.IsShake)
            {
                shakeSprite.SetSprite("soundopen");
            }
            else
            {
                shakeSprite.SetSprite("soundguan");
            }
       }
      
        /// <summary>
        /// 打开退出游戏界面
        /// </summary>
        public void OpenQuitGame()
        {
            // Returns early while the panel is already open, so the platform is not asked again.
            if(quitObj.activeSelf){
            return;
          }
          
        string systemStr=PrefsData.GetSwitchByKey("AllUserMatch");
           //启动游戏大厅
            if(systemStr.Contains ("|")){
            quitObj.SetActive(true);
            }else if(systemStr.Contains ("-")){
		    quitObj.SetActive(true);
		    }else{
            string answer = GamePlat.DoAction(platActionID.actionExitGameCallBack, string.Empty);
            // The panel opens for any platform answer other than "1".
            if (!answer.Equals("1"))
            {
             quitObj.SetActive(true);
            }
          }
        }

        private GameObject ResourceLoad(){
        // Returns null when the prefab is missing, and the callers then do nothing.
        Object loading=Resources.Load("Common/LoadingGame",typeof(GameObject));
        if(loading==null){
        return null;
        }
        GameObject instance = Instantiate(loading) as GameObject;
        // Passing false keeps the local values, which are then set to unit scale, centred, at z
        // 200.
        instance.transform.SetParent(transform.parent,false);
        //设置大小
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition=new Vector3(0.0f,0.0f,200.0f);
        return instance;
        }
        
        public void QuitGameClick()
        {
              //启动游戏大厅
            string systemStr=PrefsData.GetSwitchByKey("AllUserMatch");
            // '|' is checked before '-', but both lead to the same loading call.
            if(systemStr.Contains ("|")){
            //启动游戏大厅
            GameObject  loadRes=ResourceLoad();
            if(loadRes!=null){
            CommonLoading commonLoading=loadRes.GetComponent<CommonLoading>();
            commonLoading.StartLoading ("Hall");
            }
            }else if(systemStr.Contains ("-")){
             //打开着陆页退出
		     GameObject  loadRes=ResourceLoad();
             if(loadRes!=null){
            CommonLoading commonLoading=loadRes.GetComponent<CommonLoading>();
            commonLoading.StartLoading ("Hall");
            }
		    }else{
		    Application.Quit();
		   }
        }
        public void CloseQuitPanel()
        {
            quitObj.SetActive(false);
        }
        public void OpenHelp()
        {
            helpObj.SetActive(true);
        }
        public void CloseHelp()
        {
            helpObj.SetActive(false);
        }
        //关闭设置界面
        public void ClosePanel()
        {
            settingPanel.SetActive(false);
        }
        public void OpenPanel()
        {
            settingPanel.SetActive(true);
        }

        public void ControlSound()
        {
            // Turning sound off stops both the music and the effect source. Turning it on restarts
            // only the music, and effects resume on the next PlayerOnShot.
            if (PrefsData.BgMusic)
            {
                PrefsData.BgMusic = false;
                soundSprite.SetSprite("soundguan");
                SoundManager.GetInstance().StopBgm();
                SoundManager.GetInstance().StopOtherAudio();
            }
            else
            {
                PrefsData.BgMusic = true;
                soundSprite.SetSprite("soundopen");
                SoundManager.GetInstance().PlayBgm();
             }
        }

        public void ControlShake()
        {
            if (PrefsData.IsShake)
            {
                //关闭震动
                PrefsData.IsShake = false;
                shakeSprite.SetSprite("soundguan");
            }
            else
            {
                PrefsData.IsShake = true;
                //震动Api
                GamePlat.DoAction(platActionID.actionShockPhone, string.Empty);
                shakeSprite.SetSprite("soundopen");
            }
        }
    }
}
