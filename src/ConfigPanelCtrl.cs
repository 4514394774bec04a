/*
 * Quit-confirmation panel. OnOpen shows yaunquanObj for one second, then reveals the panel with a
 * springy scale-in. Confirming either loads the Hall scene through the LoadingGame prefab or quits
 * the application, depending on the AllUserMatch switch; cancelling just hides the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/**
 * 游戏退出显示的界面
 */
public class ConfigPanelCtrl : MonoBehaviour
{
    //退出提示，确定取消文本
    public tk2dSprite tishiSprite, okSprite, cancleSprite;
    public GameObject panelObj, yaunquanObj;
    public Text wenziText;
    private void Awake()
    {
        tishiSprite.SetSprite("cn_tishi_eng");
        okSprite.SetSprite("ziqueding_eng");
        cancleSprite.SetSprite("ziquxiao_eng");
        wenziText.text = "Do you want to quit the game?";
    }
    /*一开始
    *先进行loading再显示ConfigPanel实例的整体打开
    */
    public void OnOpen()
    {
        panelObj.SetActive(false);
        yaunquanObj.SetActive(true);
        StartCoroutine("ConShow");
    }
    private IEnumerator ConShow()
    {
        yield return new WaitForSeconds(1f);
        panelObj.SetActive(true);
        yaunquanObj.SetActive(false);
        iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", new Vector3(0.85f, 0.85f, 1f), "time", 0.8f, "easetype", "easeOutElastic"));
    }
    private GameObject ResourceLoad()
    {
        // Returns null when the prefab isn't found in Resources; otherwise the instance sits
        // beside this panel under the same parent at z = 200.
        Object obj = Resources.Load("Common/LoadingGame", typeof(GameObject));
        if (obj == null)
            return null;
        GameObject loadObj = Instantiate(obj) as GameObject;
        loadObj.transform.SetParent(this.transform.parent, false);
        loadObj.transform.localScale = Vector3.one;
        loadObj.transform.localPosition = new Vector3(0f, 0f, 200f);
        return loadObj;
    }
    private void ClosePanel()
    {
        gameObject.SetActive(false);
    }
    private void OnQiutGame()
    {
        gameObject.SetActive(false);
        // A value containing '|' or '-' loads the Hall scene, any other value quits; if the
        // loading prefab is missing, nothing more happens and the panel stays hidden.
        string haveValue = PrefsData.GetSwitchByKey("AllUserMatch");
        if (haveValue.Contains("|"))
        {
            GameObject loadObj = ResourceLoad();
            if (loadObj != null)
            {
                CommonLoading loadScript = loadObj.GetComponent<CommonLoading>();
                loadScript.StartLoading("Hall");
            }
        }
        else if (haveValue.Contains("-"))
        {
            GameObject loadObj = ResourceLoad();
            if (loadObj != null)
            {
                CommonLoading loadScript = loadObj.GetComponent<CommonLoading>();
                loadScript.StartLoading("Hall");
            }
        }
        else
        {
            Application.Quit();
        }
       
    }
}
