/*
 * One slot in the garage's current-car row: it shows a car's grade frame, car art and winnings, or
 * hides its frame when given id 0. Clicking a slot opens the detail card for its car, or, when a
 * pool car is selected on CarPoolCtrl, moves that car in: OnAirPlaceCilck places it and destroys
 * the pool item, while OnShowCarClick swaps the two cars. Either way the change goes to
 * PrefsData's current-car string and the selection and shaking are cleared.
 */
using UnityEngine;
using System.Collections;

public class CarPoolItemCtrl : MonoBehaviour
{
    public tk2dSprite carBg, driveCarSprite,yingdeSprite;
    public tk2dTextMesh winMoneyText;
    public CarSelectCtrl carSelectCtrl;
    private int car_Id;

    public int GetCarId()
    {
        return car_Id;
    }
    //显示出每一项的颜色，ID，金钱,停车个数为0颜色框不亮
    public void OnInit(int carId, string winMoney, int addValueNum)
    {
        yingdeSprite.SetSprite("yingde_eng");
        // An id of 0 or less marks the slot empty; GetCarId then returns 0, which CarPoolCtrl uses
        // to count filled slots.
        if (carId > 0)
        {
            car_Id = carId;
            carBg.gameObject.SetActive(true);
            CarDataModel carData = DataManager.CarDataDic[carId];//carData存外观与等级

            // Grades other than 1 to 3 leave the frame sprite as it was.
            if (carData.cargrade == 1)
            {
                carBg.SetSprite("car_1");
            }
            else if (carData.cargrade == 2)
            {
                carBg.SetSprite("car_2");
            }
            else if (carData.cargrade == 3)
            {
                carBg.SetSprite("car_3");
            }
            driveCarSprite.SetSprite("car_" + carId);
            // A positive addValueNum counts the money up and shakes the slot for 0.9 seconds until
            // StopShake ends it.
            if (addValueNum <= 0)
            {
                winMoneyText.text = winMoney;
            }
            else
            {
                StartCoroutine(Change(int.Parse(winMoney)));
                OnShake();
                StartCoroutine("StopShake");
            }
        }
        else
        {
            car_Id = 0;
            carBg.gameObject.SetActive(false);
        }

    }

    private IEnumerator Change(int winMoney)
    {
        // Eight steps of winMoney / 8 with integer division, then the exact value: 100 shows 12,
        // 24 ... 96 and finally 100.
        int delta = (winMoney) / 8;
        int result = 0;
        for (int i = 0; i < 8; i++)
        {
            result += delta;
            winMoneyText.text = result.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        winMoneyText.text = winMoney.ToString();
        StopCoroutine("Change");
    }

    public void OnShake()
    {
        if (carBg.gameObject.activeSelf)
        {
            // Ping-pongs the local z rotation toward -2 degrees every 0.3 s until OnCloseShare
            // removes the iTween component and zeroes the rotation.
            iTween.RotateTo(gameObject, iTween.Hash("z", -2, "time", 0.3f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine, "islocal", true));
        }
    }
    public void OnStopShake()
    {
        if (carBg.gameObject.activeSelf)
        {
            OnCloseShare();
        }
    }

    private IEnumerator StopShake()
    {
        yield return new WaitForSeconds(0.9f);
        OnCloseShare();
    }

    public void OnCloseShare()
    {
        iTween getItweenComp = gameObject.GetComponent<iTween>();
        if (getItweenComp != null)
        {
            Destroy(getItweenComp);
        }
        transform.localEulerAngles = new Vector3(0f, 0f, 0f);
    }
    //交换操作，选中车
    private void OnAirPlaceCilck()
    {
        CarItemCtrl curItem = CarPoolCtrl.instance.OnBackSelcetItem();
        if (curItem != null)
        {
            // The selected pool car takes this slot, keeping its money text as shown.
            OnInit(curItem.getCarId(), curItem.winMoneyText.text, 0);
            PrefsData.SetCurCarString("LocalCurCar", curItem.getCarId().ToString());
            Destroy(curItem.gameObject);
            carSelectCtrl.gameObject.SetActive(false);
            CarPoolCtrl.instance.OnSelect(null);
            CarPoolCtrl.instance.OnStopShareTopItem();
            CarPoolCtrl.instance.OverGuide();
        }
    }
    //测试界面的交换与跳转
    private void OnShowCarClick()
    {
        CarItemCtrl curItem = CarPoolCtrl.instance.OnBackSelcetItem();
        if (curItem == null)
        {
            carSelectCtrl.gameObject.SetActive(true);
            carSelectCtrl.OnInit(car_Id, winMoneyText.text);
        }
        else
        {
            // Swap: this slot gets the selected car and the pool item gets the old id; old id then
            // new id go to UpdateCurCarString.
            int tempId = car_Id;
            OnInit(curItem.getCarId(), curItem.winMoneyText.text, 0);
            curItem.OnInit(tempId, false, 0);
            carSelectCtrl.gameObject.SetActive(false);
            CarPoolCtrl.instance.OnSelect(null);
            CarPoolCtrl.instance.OnStopShareTopItem();
            CarPoolCtrl.instance.OnSelect(null);
            PrefsData.UpdateCurCarString("LocalCurCar", tempId.ToString(), car_Id.ToString());
        }
    }
}
