/*
 * Detail card for one car: OnInit fills the grade background, art, name, winnings and the size and
 * speed pips from DataManager.CarDataDic, and the back button clears the garage's selection and
 * shaking before hiding the card.
 */
using UnityEngine;

public class CarSelectCtrl : MonoBehaviour
{
    public GameObject[] sizeObjs, speedObjs;
    public GameObject carCard;
    public tk2dSprite carBg, carName, carSprite, sizeSprite, speedSprite, winSprite;
    public tk2dTextMesh winMoneyText;


    void Awake()
    {
        sizeSprite.SetSprite("cn_chicun_eng");
        speedSprite.SetSprite("cn_sudu_eng");
        winSprite.SetSprite("yingde_eng");

    }

    public void OnInit(int paramCarId, string winMoney)
    {
        // Scale is reset to 1 first so each opening springs from 0.85 back up to full size.
        carCard.transform.localScale = new Vector3(1f, 1f, 1f);
        iTween.ScaleFrom(carCard, iTween.Hash("scale", new Vector3(0.85f, 0.85f, 1f), "time", 0.8f, "easetype", "easeOutElastic"));
        CarDataModel statisticsData = DataManager.CarDataDic[paramCarId];
        carBg.SetSprite("carBig" + statisticsData.cargrade);
        carSprite.SetSprite("car_" + paramCarId);
        carName.SetSprite("carName_" + paramCarId);
        // The first sizelevel pips are lit and the rest hidden: sizelevel 3 with five pips lights
        // indices 0 to 2; speed pips follow the same rule.
        for (int i = 0; i < sizeObjs.Length; i++)
        {
            if (i < statisticsData.sizelevel)
            {
                sizeObjs[i].SetActive(true);
            }
            else
            {
                sizeObjs[i].SetActive(false);
            }
        }
        for (int i = 0; i < speedObjs.Length; i++)
        {
            if (i < statisticsData.speedlevel)
            {
                speedObjs[i].SetActive(true);
            }
            else
            {
                speedObjs[i].SetActive(false);
            }
        }
        winMoneyText.text = winMoney;
    }

    void OnBackClick()
    {
        CarPoolCtrl.instance.OnStopShareTopItem();
        CarPoolCtrl.instance.OnSelect(null);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows tempObj at 1.1 scale and springs it back to 1 over 0.8 s.
    /// </summary>
    void OnBackSize(GameObject tempObj)
    {
        tempObj.SetActive(true);
        tempObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        iTween.ScaleTo(tempObj, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.8f, "easetype", "easeOutElastic"));
    }
}
