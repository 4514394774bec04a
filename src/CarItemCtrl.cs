using UnityEngine;
using System.Collections;

/// <summary>
/// One spare car in the garage pool. A tap selects it: its card opens and the active slots shake
/// until a slot takes it (CarPoolItemCtrl) or the card is closed.
/// </summary>
public class CarItemCtrl : MonoBehaviour
{
    public tk2dSprite carBg, carSprite, newSprite;
    public tk2dTextMesh winMoneyText;
    private int car_Id;

    public int getCarId()
    {
        return car_Id;
    }

    //显示车的颜色，ID，金钱；isNew显示新车标记，addValue大于0时金钱滚动增加
    public void OnInit(int carId, bool isNew, int addValue)
    {
        car_Id = carId;
        carBg.SetSprite("car_" + DataManager.CarDataDic[carId].cargrade);
        carSprite.SetSprite("car_" + carId);
        newSprite.gameObject.SetActive(isNew);
        string winMoney = PrefsData.GetCarMoney("PlayerAllCar", carId.ToString());
        if (addValue <= 0)
        {
            winMoneyText.text = winMoney;
        }
        else
        {
            StartCoroutine(Change(int.Parse(winMoney)));
        }
    }

    private IEnumerator Change(int winMoney)
    {
        int delta = winMoney / 8;
        for (int i = 1; i <= 8; i++)
        {
            winMoneyText.text = (delta * i).ToString();
            yield return new WaitForSeconds(0.1f);
        }
        winMoneyText.text = winMoney.ToString();
    }

    //选中车
    private void OnCarClick()
    {
        CarPoolCtrl.instance.OnSelect(this);
        CarPoolCtrl.instance.carSelectCtrl.gameObject.SetActive(true);
        CarPoolCtrl.instance.carSelectCtrl.OnInit(car_Id, winMoneyText.text);
        CarPoolCtrl.instance.OnShareTopItem();
        CarPoolCtrl.instance.RunRound2();
    }
}
