/*
 * Shows a list of reward cars one at a time. On the reward button it records the current car for
 * the player and switches to the car pool. OnSetData copies the ids and shows the first one.
 * OnNext steps forward and, on the last id, swaps nextCarObj and allObj for lingquObj. OnInit
 * marks ownership through newObj's active state, and OnRewardBtn reads that state back, so OnInit
 * must run first.
 */
using System.Collections.Generic;
using SDK.Scripts.App;
using UnityEngine;

public class BuyItemCtrl : MonoBehaviour
{
    public tk2dSprite carBg;
    public tk2dSprite newObj;
    public tk2dSprite carSprite;

    public tk2dSprite sizeSprite;
    public tk2dSprite speedSprite;

    public GameObject[] sizeObjs;
    public GameObject[] speedObjs;

    public tk2dTextMesh winMoney;
    public tk2dSprite nameSprite;

    public tk2dSprite titleSprite;
    public tk2dSprite winSprite;

    public CarPoolCtrl carPoolCtrl;

    public GameObject lingquObj;
    public GameObject nextCarObj;
    public GameObject allObj;
    /// <summary>
    /// Set by OnInit. OnRewardBtn reads its id, valuenum and addnum.
    /// </summary>
    private CarDataModel car_dataModel;

    private int _index;
    private List<int> _carIds = new List<int>();

    public void OnSetData(List<int> carIds)
    {
        _carIds.Clear();
        // A copy of the caller's list, so the caller's later changes do not change what OnNext shows.
        _carIds.AddRange(carIds);
        _index = 0;
        // An empty list throws here, because index 0 does not exist.
        OnInit(carIds[0]);
    }

    /// <summary>
    /// Must not be called once _index is on the last id, or the list indexer throws. With three
    /// ids, two calls reach index 2 and show lingquObj in place of nextCarObj and allObj.
    /// </summary>
    private void OnNext()
    {
        _index++;
        OnInit(_carIds[_index]);
        if (_index==_carIds.Count-1)
        {
            lingquObj.SetActive(true);
            nextCarObj.SetActive(false);
            allObj.SetActive(false);
        }
        else
        {
            lingquObj.SetActive(false);
            nextCarObj.SetActive(true);
            allObj.SetActive(true);
        }
    }


    private void OnInit(int carId)
    {
        CarDataModel carModel = DataManager.CarDataDic[carId];
        this.car_dataModel = carModel;
        var value = carModel.cargrade;
        carBg.SetSprite("carBig" + value.ToString());
        carSprite.SetSprite("car_" + carId.ToString());
        // The first sizelevel objects are shown and the rest hidden. With sizelevel 3 and five
        // objects, indexes 0–2 are on and 3–4 off; zero or a negative level hides them all. The
        // speed loop below follows the same rule with speedlevel.
        for (int i = 0; i < sizeObjs.Length; i++)
        {
            if (i < carModel.sizelevel)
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
            if (i < carModel.speedlevel)
            {
                speedObjs[i].SetActive(true);
            }
            else
            {
                speedObjs[i].SetActive(false);
            }
        }

        // An owned car hides newObj and shows addnum; a new car shows newObj and valuenum.
        // OnRewardBtn treats newObj's active state as this result.
        bool playHasValue = PrefsData.isHasCar("PlayerAllCar", carId.ToString());
        if (playHasValue)
        {
            newObj.gameObject.SetActive(false);
            winMoney.text = carModel.addnum.ToString();
        }
        else
        {
            newObj.gameObject.SetActive(true);
            winMoney.text = carModel.valuenum.ToString();
        }

        this.sizeSprite.SetSprite("cn_chicun_eng");
        this.speedSprite.SetSprite("cn_sudu_eng");
        this.winSprite.SetSprite("yingde_eng");
        this.nameSprite.SetSprite("carName_" + carModel.carnameid);
        this.newObj.SetSprite("New");
        titleSprite.SetSprite("reward_eng");

    }

    private void OnRewardBtn()
    {

        this.gameObject.SetActive(false);
        carPoolCtrl.gameObject.SetActive(true);

        if (newObj.gameObject.activeSelf)
        {//没有
            // For car 7 with valuenum 300, the string passed is "7_300".
            PrefsData.SetCarString("PlayerAllCar", car_dataModel.id.ToString() + "_" + car_dataModel.valuenum.ToString());
            carPoolCtrl.OnInit(true, string.Empty, 0);
        }
        else
        {
            //有
            PrefsData.UpdateCarString("PlayerAllCar", car_dataModel.id.ToString(), car_dataModel.addnum);
            carPoolCtrl.OnInit(false, car_dataModel.id.ToString(), car_dataModel.addnum);

        }

    }
}
