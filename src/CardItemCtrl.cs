/*
 * Fills a single reward card for one car. On the reward button it records the car for the player
 * and opens the car pool. OnInit reads the car from DataManager.CarDataDic, sets the sprites and
 * level markers, and shows newObj only when PrefsData does not list the car under "PlayerAllCar".
 * OnRewardBtn later treats newObj's active state as that ownership result, so OnInit must be
 * called first.
 */
using SDK.Scripts.App;
using UnityEngine;

public class CardItemCtrl : MonoBehaviour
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
    public tk2dSprite lingquSprite;

    public CarPoolCtrl carPoolCtrl;

    /// <summary>
    /// Set by OnInit and read by OnRewardBtn.
    /// </summary>
    private CarDataModel car_dataModel;
    public void OnInit(int carId)
    {
        // An id missing from CarDataDic throws KeyNotFoundException.
        CarDataModel carModel = DataManager.CarDataDic[carId];
        this.car_dataModel = carModel;
        var value = carModel.cargrade;
        carBg.SetSprite("carBig" + value.ToString());
        carSprite.SetSprite("car_" + carId.ToString());
        // Shows the first sizelevel objects: with sizelevel 2 and four objects, indexes 0–1 are on
        // and 2–3 off. The speed loop applies speedlevel the same way.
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
        this.lingquSprite.SetSprite("lingqu_eng");
        this.nameSprite.SetSprite("carName_" + carModel.carnameid);
        this.newObj.SetSprite("New");
        titleSprite.SetSprite("reward_eng");

    }

    private void OnRewardBtn()
    {

        this.gameObject.SetActive(false);
        carPoolCtrl.gameObject.SetActive(true);

        // For a new car it stores "id_valuenum", for example "4_250", and opens the pool with no
        // id. For an owned car it passes the id and addnum to both PrefsData and the pool.
        if (newObj.gameObject.activeSelf)
        {//没有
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
