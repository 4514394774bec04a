/*
 * Drives the garage screen: a fixed row of slot items (itemsCtrl) shows the cars currently in use,
 * and every other owned car is built from carPrefab into a grid under carPoolParent. Both lists
 * come from PrefsData strings split on '|', and a pool entry's car id is the part before its first
 * '_'. A pool car picked through OnSelect is held in selectItem until a slot item reads it back
 * with OnBackSelcetItem and clears it, so that selection is the state shared by this screen, its
 * slots and the detail card. OnInit must run before the guide methods, since it sets itemIndex and
 * may start the first guide round.
 */
using UnityEngine;

public class CarPoolCtrl : MonoBehaviour
{
    public GameObject topObj;
    public GameObject downObg;
    public GameObject carPrefab;
    public Transform carPoolParent;
    public CarSelectCtrl carSelectCtrl;
    public CarPoolItemCtrl[] itemsCtrl;
    public GuideCarPool guidePool;
    public tk2dSprite sprite1,sprite2,sprite3,backSprite,xuanzecedui,topSprite,topSprite2,topSprite3,backShowSprite;
    public tk2dUIScrollableArea helpArea;
    public GameObject PSpriteObj;
    private CarItemCtrl selectItem;
    private int itemIndex;//itemIndex是引导的时候用到以上的三个弱信息说明是几辆车
    protected static CarPoolCtrl s_Instance;
    public static CarPoolCtrl instance
    {
        get { return s_Instance; }
    }
    void Awake()
    {
        // Slot items and the detail card reach this screen through instance, which stays null
        // until this Awake runs.
        s_Instance = this;
        sprite1.SetSprite("cn_wodecheku_eng");
        sprite2.SetSprite("cn_wodechedui_eng");
        sprite3.SetSprite("cn_wodecheliang_eng");
        backSprite.SetSprite("back_eng");
        xuanzecedui.SetSprite("xxzytjdcddc_eng");
        topSprite.SetSprite("djkwtjdwdcd_eng");
        topSprite2.SetSprite("djkwtjdwdcd_eng");
        topSprite3.SetSprite("djkwtjdwdcd_eng");
        backShowSprite.SetSprite("fanghuijixuyouxi_eng");

    }
    //上个界面传值过来的车的项显示
    public CarItemCtrl OnBackSelcetItem()
    {
        return selectItem;
    }
    //选择车界面车的项显示
    public void OnSelect(CarItemCtrl paramItem)
    {
        selectItem = paramItem;
    }
    //测试车界面显示,PlayerAllCar上限16个
    public void OnInit(bool isNeedNew = false, string paramCarId = "", int valueNum = 0)
    {
        carPoolParent.localPosition = new Vector3(0f, 0f, -3f);
        string curCarString = PrefsData.GetCurCarString("LocalCurCar");
        string[] curCarList = curCarString.Split('|');
        // Slot i shows the i-th id of the current-car string; only the slot whose id equals
        // paramCarId gets valueNum, so only that one animates its money.
        for (int i = 0; i < curCarList.Length; i++)
        {
            if (!string.IsNullOrEmpty(paramCarId) && curCarList[i] == paramCarId)
            {
                itemsCtrl[i].OnInit(int.Parse(curCarList[i]), PrefsData.GetCarMoney("PlayerAllCar", curCarList[i]), valueNum);
            }
            else
            {
                itemsCtrl[i].OnInit(int.Parse(curCarList[i]), PrefsData.GetCarMoney("PlayerAllCar", curCarList[i]), 0);
            }
        }
        OnInstanceCar(curCarList, isNeedNew, paramCarId, valueNum);
        // MoveFrom starts the top bar 70 units higher and the bottom bar 70 lower, so both slide
        // into place over half a second.
        iTween.MoveFrom(topObj, iTween.Hash("y", topObj.transform.position.y + 70, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveFrom(downObg, iTween.Hash("y", downObg.transform.position.y - 70, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
    }
    //车池里的东西显示
    private void OnInstanceCar(string[] curCarList, bool isNeedNew, string paramCarId = "", int valueNum = 0)
    {
        int currIndex = 0;
        string carString = PrefsData.GetCarString("PlayerAllCar");
        string[] carList = carString.Split('|');
        // The count is of split pieces, empty ones included; above 16 the scroll area gets extra
        // length and PSpriteObj is hidden.
        if (carList.Length > 16)
        {
            helpArea.ContentLength = 230f;
            PSpriteObj.SetActive(false);
        }
        else
        {

            helpArea.ContentLength = 0f;
            PSpriteObj.SetActive(true);
        }
        // Walks the owned list backward so the last stored entry is built first at grid position
        // 0; ids already shown in a slot are skipped.
        for (int i = carList.Length - 1; i >= 0; i--)
        {
            if (!string.IsNullOrEmpty(carList[i]))
            {
                bool isPan = false;
                for (int j = 0; j < curCarList.Length; j++)
                {
                    if (carList[i].Split('_')[0] == curCarList[j])
                    {
                        isPan = true;
                        break;
                    }
                }
                if (!isPan)
                {
                    GameObject obj = Instantiate(carPrefab) as GameObject;
                    obj.transform.parent = carPoolParent;
                    // Four columns 170 apart, rows 220 apart: currIndex 5 is column 1, row 1, so x
                    // = -255 + 170 = -85 and y = -110 - 220 = -330.
                    obj.transform.localPosition = new Vector3(-255 + 170 * (currIndex % 4), -110 - 220 * (currIndex / 4), 0f);
                    // With isNeedNew, only the last stored entry (the first one built) gets true;
                    // an entry matching paramCarId passes valueNum instead.
                    if (isNeedNew && i == carList.Length - 1)
                    {
                        obj.GetComponent<CarItemCtrl>().OnInit(int.Parse(carList[i].Split('_')[0]), true, 0);
                    }
                    else if (!string.IsNullOrEmpty(paramCarId) && carList[i].Split('_')[0] == paramCarId)
                    {
                        obj.GetComponent<CarItemCtrl>().OnInit(int.Parse(carList[i].Split('_')[0]), false, valueNum);
                    }
                    else
                    {
                        obj.GetComponent<CarItemCtrl>().OnInit(int.Parse(carList[i].Split('_')[0]), false, 0);
                    }
                    currIndex++;
                }
            }
        }
        // Counts slots holding a car; the guide runs only for 1 to 3 filled slots with at least
        // one pool car built, pulling the first pool child forward to z = -40.
        itemIndex = 0;
        for (int k = 0; k < itemsCtrl.Length; k++)
        {
            if (itemsCtrl[k].GetCarId() != 0)
            {
                itemIndex++;
            }
        }//itemIndex是引导的时候用到以上的三个弱信息说明是几辆车
        if (itemIndex > 0 && itemIndex < 4 && currIndex > 0)
        {
            carPoolParent.GetChild(0).localPosition = new Vector3(carPoolParent.GetChild(0).localPosition.x, carPoolParent.GetChild(0).localPosition.y, -40f);
            guidePool.gameObject.SetActive(true);
            guidePool.RunRound1();
        }
    }
    //第二次引导
    public void RunRound2()
    {
        // While round 1 shows, itemIndex n brings slot n forward to z = -85 and runs round 2, 4 or
        // 5 for n = 1, 2 or 3.
        if (guidePool.gameObject.activeSelf && guidePool.round1.activeSelf && itemIndex == 1)
        {
            itemsCtrl[1].transform.localPosition = new Vector3(itemsCtrl[1].transform.localPosition.x, itemsCtrl[1].transform.localPosition.y, -85f);
            guidePool.RunRound2();
        }
        else if (guidePool.gameObject.activeSelf && guidePool.round1.activeSelf && itemIndex == 2)
        {
            itemsCtrl[2].transform.localPosition = new Vector3(itemsCtrl[2].transform.localPosition.x, itemsCtrl[2].transform.localPosition.y, -85f);
            guidePool.RunRound4();
        }
        else if (guidePool.gameObject.activeSelf && guidePool.round1.activeSelf && itemIndex == 3)
        {
            itemsCtrl[3].transform.localPosition = new Vector3(itemsCtrl[3].transform.localPosition.x, itemsCtrl[3].transform.localPosition.y, -85f);
            guidePool.RunRound5();
        }
    }
    //引导结束
    public void OverGuide()
    {
        // Round 2 moves on to the stop step, which also resets slot depths; rounds 4 and 5 just
        // hide the guide.
        if (guidePool.gameObject.activeSelf && guidePool.round2.activeSelf)
        {
            guidePool.RunStop();
        }
        else if (guidePool.gameObject.activeSelf && guidePool.round4.activeSelf)
        {
            guidePool.Rest();
        }
        else if (guidePool.gameObject.activeSelf && guidePool.round5.activeSelf)
        {
            guidePool.Rest();
        }
    }
    //按钮返回
    void OnBack()
    {
        selectItem = null;
        // Destroy is deferred to the end of the frame, so childCount does not shrink during this
        // loop and each child is reached.
        for (int i = 0; i < carPoolParent.childCount; i++)
        {
            Destroy(carPoolParent.GetChild(i).gameObject);
        }
        // Undoes the guide's depth changes before hiding the guide, this screen and the detail
        // card.
        RestItemsPosition();
        guidePool.Rest();
        gameObject.SetActive(false);
        carSelectCtrl.gameObject.SetActive(false);
        OnStopShareTopItem();
    }
    //测试车界面四项的位置恢复
    public void RestItemsPosition()
    {
        for (int i = 0; i < itemsCtrl.Length; i++)
        {
            itemsCtrl[i].transform.localPosition = new Vector3(itemsCtrl[i].transform.localPosition.x, itemsCtrl[i].transform.localPosition.y, 0); ;
        }
    }
    //震动
    public void OnShareTopItem()
    {
        for (int i = 0; i < itemsCtrl.Length; i++)
        {
            itemsCtrl[i].OnShake();
        }
    }
    //震动停止
    public void OnStopShareTopItem()
    {
        for (int i = 0; i < itemsCtrl.Length; i++)
        {
            itemsCtrl[i].OnStopShake();
        }
    }
}
