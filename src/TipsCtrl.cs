/*
 * Shows a short floating popup at the screen spot of a world position. A negative typeId shows a
 * money gain, 0 shows the "perfect" popup with double money, and positive ids show a sprite tip
 * whose x is clamped to plus or minus 270. Each popup rises 80 units over one second, then
 * PoliceAlive hides all three popup objects. A call is ignored while the same kind of popup is
 * still visible.
 */
using UnityEngine;

public class TipsCtrl : MonoBehaviour 
{
    public tk2dSprite spriteShow;               //显示图片
    public tk2dTextMesh winMoney;               //显示钱
    public GameObject prefectObj;                //完美带的东西
    public tk2dSprite wanmeiSprite;             //完美的精灵
    public tk2dTextMesh prefabText;             //完美表现的文字
    public Camera uiCamera;

    public void OnShow(int typeId, Vector3 scenePosition, int paramMoney) 
    {
        // World point to screen via the main camera, then back to world via uiCamera. The depth is
        // dropped here, and each popup is later placed at z 1900.
        Vector3 posScreen = Camera.main.WorldToScreenPoint(scenePosition);
        posScreen = new Vector3(posScreen.x, posScreen.y, 0);
        Vector3 posWorld = uiCamera.ScreenToWorldPoint(posScreen);
        if (typeId < 0)
        {
            // Ignored while a money popup is still rising, so rapid calls do not restart it.
            if (winMoney.gameObject.activeSelf)
            {
                return;
            }
            spriteShow.gameObject.SetActive(false);
            winMoney.gameObject.SetActive(true);
            prefectObj.SetActive(false);
            // Placed 95 units left of the mapped point.
            winMoney.transform.position = new Vector3(posWorld.x - 95.0f, posWorld.y, 1900.0f);
            winMoney.text = "+"+paramMoney.ToString();
            ControlHide(winMoney.gameObject);
        }
        else if (typeId == 0)   //完美
        {
            if (prefectObj.activeSelf)
            {
                return;
            }
            spriteShow.gameObject.SetActive(false);
            winMoney.gameObject.SetActive(false);
            prefectObj.SetActive(true);
            //wanmei
            wanmeiSprite.SetSprite("wanmei_eng");
            // Moved 95 units toward x = 0: a mapped x of 200 becomes 105, and -200 becomes -105.
            if (posWorld.x > 0)
            {
                prefectObj.transform.position = new Vector3(posWorld.x - 95.0f, posWorld.y, 1900.0f);
            }
            else
            {
                prefectObj.transform.position = new Vector3(posWorld.x + 95.0f, posWorld.y, 1900.0f);
            }
            // Shows double the amount: paramMoney 50 shows "+100".
            prefabText.text = "+" + (paramMoney * 2).ToString();
            ControlHide(prefectObj);
        }
        else
        {
            if (spriteShow.gameObject.activeSelf)
            {
                return;
            }
            spriteShow.gameObject.SetActive(true);
            winMoney.gameObject.SetActive(false);
            prefectObj.SetActive(false);
            
            // Keeps x within 270 of 0: a mapped x of 400 is placed at 270, and -300 at -270.
            if (posWorld.x < -270)
            {
                spriteShow.transform.position = new Vector3(-270.0f, posWorld.y, 1900.0f);
            }
            else 
            {
                if (posWorld.x > 270) {
                    spriteShow.transform.position = new Vector3(270.0f, posWorld.y, 1900.0f);
                } else {
                    spriteShow.transform.position = new Vector3(posWorld.x, posWorld.y, 1900.0f);
                }
            }
            // Only type 1 plays the collision sound. Ids above 4 keep whatever sprite was set
            // last.
            if (typeId == 1)
            {
                SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().pengzhuangClip, false); 
                spriteShow.SetSprite("hualala_eng");
            } 
            else if (typeId == 2)
            {
                spriteShow.SetSprite("taiyuanle_eng");
            } 
            else if (typeId == 3)
            {
                spriteShow.SetSprite("tingzhitinghe_eng");
                
            } 
            else if (typeId == 4) {
                spriteShow.SetSprite("fanchele_eng");
                
            }
            ControlHide(spriteShow.gameObject);
        }
    }

    private void ControlHide(GameObject obj) 
    { 
        // iTween moves the object up 80 units in 1 s at constant speed, then calls PoliceAlive by
        // name on this panel's GameObject.
        iTween.MoveTo(obj, iTween.Hash("y", (obj.transform.position.y + 80.0f), "time", 1.0f, "easetype", "linear",
            "oncomplete", "PoliceAlive", "oncompletetarget", gameObject));
    }

    private void PoliceAlive() 
    {
        // Hides all three popup objects, not just the one that moved; showing a popup has already
        // hidden the other two.
        spriteShow.gameObject.SetActive(false);
        winMoney.gameObject.SetActive(false);
        prefectObj.SetActive(false);
    }

}
