/*
 * Runs a car lottery in which two strips of pooled car cards slide diagonally across the screen.
 * Each card is drawn as normal, rare or epic from the weights given to OnInit. When a card
 * collides, LotteryItemCtrl frees it and asks this class for a replacement on the same strip, so
 * the strips keep refilling. StopFunc halts both strips and picks one card near the screen centre.
 * That card flies to the front and its car id goes to the win panel.
 */
using SDK.Scripts.App;
using SDK.Scripts.Plat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotteryCtrl : MonoBehaviour
{
    public GameObject lotteryCarPrefab;
    public Transform upTransfrom;
    public Transform donwTransfrom;
    public Transform lotteryPoolParent;
    public GameObject stopCarBtn;

    public WinPanelCtrl winPanel;
    public tk2dSprite titleSprite;
    public tk2dSprite btnSprite;

    /// <summary>
    /// Count of cards spawned per strip since OnInit. Each new card is placed 200 units further
    /// back along its strip, so after the first six a replacement lands at local x = -1200, then
    /// -1400.
    /// </summary>
    private int upIndex = 0;
    private int downIndex = 0;
    private int epicCarProbility;
    private bool isNeedAgain;
    int[] normalCar = { 1, 2, 3, 4, 5, 17, 18 };
    int[] rareCar = { 6, 7, 8, 9, 13, 14, 15 };
    int[] epicCar = { 10, 11, 12, 16, 19 };
    int normalCarProbility = 9;
    int rareCarProbility = 1;

    private bool isCanMove = true;

    private void Awake()
    {
        // The pool lives in a static field, and LotteryItemCtrl frees cards into it as well.
        LotteryCarPoor.lotteryPool = new Pooler(lotteryCarPrefab, 0, lotteryPoolParent);
        titleSprite.SetSprite("cn_Win_new_car_eng");
        btnSprite.SetSprite("ting_eng");
    }

    public void OnCloseAgainBtn()
    {
        winPanel.zailaiyici.SetActive(false);
    }

    /// <summary>
    /// probability is "normal|rare|epic" weights out of 10. Only the rare and epic weights are used;
    /// normal takes whatever remains.
    /// </summary>
    public void OnInit(string probability, bool needAgain = true)
    {
        isNeedAgain = needAgain;
        upIndex = 0;
        downIndex = 0;
        // Returns cards left from a previous round to the pool before the strips are reset and
        // refilled.
        ClearLotteryPanel();
        winPanel.gameObject.SetActive(false);
        stopCarBtn.SetActive(true);
        isCanMove = true;  

        upTransfrom.localPosition = new Vector3(-560,350,0);
        upTransfrom.localEulerAngles = new Vector3(0, 0, -15);
        donwTransfrom.localPosition = new Vector3(-560, 350, 0);
        donwTransfrom.localEulerAngles = new Vector3(0, 0, -15);

        // The string must hold three integers separated by '|'. With fewer parts the indexing
        // throws, and a non-number makes int.Parse throw.
        string[] pArray = probability.Split('|');
        normalCarProbility = int.Parse(pArray[0]);
        rareCarProbility = int.Parse(pArray[1]);
        epicCarProbility = int.Parse(pArray[2]);

        for(int i = 0; i < 6; i++)
        {
            InstanceTopCar();
        }

        for (int i = 0; i < 6; i++)
        {
            InstanceDownCar();
        }
    }

    public void ClearLotteryPanel()
    {
        // Walks children from the last index down, so indices stay valid if freeing moves a card
        // out of the strip.
        for (int i = upTransfrom.childCount - 1; i >= 0; i--)
        {
            LotteryCarPoor.lotteryPool.Free(upTransfrom.GetChild(i).gameObject, lotteryPoolParent);
        }

        for (int i = donwTransfrom.childCount - 1; i >= 0; i--)
        {
            LotteryCarPoor.lotteryPool.Free(donwTransfrom.GetChild(i).gameObject, lotteryPoolParent);
        }
    }

    void StopFunc()
    {
        List<GameObject> visibleObjs = new List<GameObject>();

        for (int i = 0; i < upTransfrom.childCount; i++)
        {
            // A card counts as visible when its world x is within 335 of the origin. If no card
            // qualifies, the call does nothing and the stop button stays.
            if (Mathf.Abs(upTransfrom.GetChild(i).position.x) <= 335)
            {
                visibleObjs.Add(upTransfrom.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < donwTransfrom.childCount; i++)
        {
            if (Mathf.Abs(donwTransfrom.GetChild(i).position.x) <= 335)
            {
                visibleObjs.Add(donwTransfrom.GetChild(i).gameObject);
            }
        }

        if (visibleObjs.Count > 0)
        {
            isCanMove = false;
            stopCarBtn.SetActive(false);
            int index = Random.Range(0, visibleObjs.Count);
            StartCoroutine(GetMyCar(visibleObjs[index]));
        }
    }

    IEnumerator GetMyCar(GameObject obj)
    {
        AdManager.ReqHideAd(600004);
        // Removing the Rigidbody keeps the chosen card from colliding while it flies. After 0.3 s,
        // iTween moves it over 2 s to a fixed point and then calls CompleteCtrl on this object,
        // passing the card.
        Destroy(obj.GetComponent<Rigidbody>());
        yield return new WaitForSeconds(0.3f);
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(0f, 70f, 699f), "time", 2f, "easetype", "easeOutSine", "oncomplete", "CompleteCtrl", "oncompleteparams", obj, "oncompletetarget", this.gameObject));
    }

    void CompleteCtrl(GameObject obj)
    {
        //显示插屏广告

        AdManager.ReqShowAdvertismentType("1.5", 600004);
        winPanel.gameObject.SetActive(true);
        var itemCtrl = obj.GetComponent<LotteryItemCtrl>();
        if (itemCtrl != null)
        {
            winPanel.OnInit(itemCtrl.GetCarId(), isNeedAgain);
        }
        // The chosen card is destroyed rather than returned to the pool.
        Destroy(obj);
    }

    void Update()
    {
        if (isCanMove)
        {
            // Both strips move by (259, -69) times 3 units per second. That direction lies about
            // 15 degrees below horizontal, matching the -15 degree tilt set in OnInit.
            upTransfrom.position += new Vector3(259f, -69f, 0) * Time.deltaTime * 3.0f;
            donwTransfrom.position += new Vector3(259f, -69f, 0) * Time.deltaTime * 3.0f;
        }
    }

    public void InstanceTopCar()
    {
        GameObject go = LotteryCarPoor.lotteryPool.Get(new Vector3(-200*upIndex, 0, 0), upTransfrom);
        InstanceCar(go, true);
        upIndex++;
    }

    public void InstanceDownCar()
    {
        GameObject go = LotteryCarPoor.lotteryPool.Get(new Vector3(-200*downIndex, 0,0), donwTransfrom);
        InstanceCar(go, false);
        downIndex++;
    }

    private void InstanceCar(GameObject obj,bool isUp)
    {
        // Rolls 1 to 10 against cumulative weights. With "7|2|1", a roll of 1 is epic, 2 or 3 is
        // rare, and 4 to 10 is normal.
        int danliang = UnityEngine.Random.Range(1, 11);

        LotteryItemCtrl model = obj.GetComponent<LotteryItemCtrl>();

        if (danliang <= epicCarProbility)
        {
            if (model != null)
            {
                model.SetCarSprite(epicCar[UnityEngine.Random.Range(0, epicCar.Length)],lotteryPoolParent, isUp,this);
            }           
        }
        else if(danliang <= epicCarProbility+rareCarProbility)
        {
            if (model != null)
                model.SetCarSprite(rareCar[UnityEngine.Random.Range(0, rareCar.Length)], lotteryPoolParent, isUp, this);
        }
        else
        {
            if (model != null)
                model.SetCarSprite(normalCar[UnityEngine.Random.Range(0, normalCar.Length)], lotteryPoolParent, isUp, this);
        }
    }
}
