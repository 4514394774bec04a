/*
 * Runs the car shop: it lists car cards from stored data, sends pay orders for three card packs,
 * grants pack contents, and routes video-ad results back to the card that started them. A static
 * instance set in Awake lets ShopItemCtrl reach the shop, so it is null until this component has
 * woken. The orders are goods 958 at price 10, 988 at 20 and 959 at 30. The grant methods hand out
 * 25, 50 and 75 cars, matching the counts in those goods names. Each granted car is saved through
 * OnItimCar, and the full list goes to BuyItemCtrl.
 */
using SDK.Scripts.App;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;

public class ShopPantlCtrl : MonoBehaviour
{

    public tk2dSprite titleSprite;
    public tk2dSprite backSprite;
    public GameObject carCardItem;
    public Transform contentParent;
    public CardItemCtrl carItemSprite;
    public BuyItemCtrl buyItemSprite;
    public GameObject buyObj;

    protected static ShopPantlCtrl s_Instance = null;

    private const int payGameId = 0;

    /// <summary>
    /// Car id of the card whose video was requested last. OnAdvioBack and OnAdvioFailBack use it to
    /// find that card.
    /// </summary>
    private int carIdNum;
    /// <summary>
    /// Whether a video ad is ready. It is set from outside through SetBoolVideo and read by
    /// ShopItemCtrl before playing one.
    /// </summary>
    private bool isAdVideo;
    /// <summary>
    /// unNormalCar joins the rare and epic tables, 12 ids in all.
    /// </summary>
    int[] normalCar = { 1, 2, 3, 4, 5, 17, 18 };
    int[] unNormalCar = { 6, 7, 8, 9, 13, 14, 15, 10, 11, 12, 16, 19 };
    int[] rareCar = { 6, 7, 8, 9, 13, 14, 15 };
    int[] epicCar = { 10, 11, 12, 16, 19 };

    public static ShopPantlCtrl instance
    {
        get { return s_Instance; }
    }

    private void Awake()
    {
        s_Instance = this;
        titleSprite.SetSprite("qicheshop_eng");
        backSprite.SetSprite("back_eng");
        buyObj.SetActive(false);
    }

    public void SetBoolVideo(bool paramBool)
    {
        isAdVideo = paramBool;
    }

    public bool GetBoolVideo()
    {
       return isAdVideo;        
    }

    public void OnCreatorItem()
    {
        string shopCarString = PrefsData.GetCardCar();

        // DestroyImmediate empties the list at once, so the childCount check below sees zero and
        // the cards are rebuilt rather than added to old ones.
        for (int index = contentParent.childCount - 1; index >= 0; index--)
            DestroyImmediate(contentParent.GetChild(index).gameObject);

        if (shopCarString != null && contentParent.childCount <= 0)
        {
            // Entries are separated by '|', and each is an "id_flag" string for
            // ShopItemCtrl.OnInit. Cards sit 220 units apart starting at x = -220, so the third is
            // at 220.
            string[] shopIdArray = shopCarString.Split('|');

            for (int j = 0; j < shopIdArray.Length; j++)
            {
                GameObject go = Instantiate(carCardItem) as GameObject;
                go.transform.parent = contentParent;
                go.transform.localPosition = new Vector3(-220 + 220 * j, 235, 0);
                var itemCtrl = go.GetComponent<ShopItemCtrl>();

                if (itemCtrl != null)
                    itemCtrl.OnInit(shopIdArray[j]);
            }
        }
    }

    public void OnBuyTen()
    {
        BuyTenFunc(100001);
    }

    public void BuyTweentyFunc(int paySceneId = 100001)
    {
        // Without a stored user id, no order is sent and a login-failed toast appears. The id must
        // be numeric, since int.Parse throws otherwise.
        if (string.IsNullOrEmpty(PrefsData.GetUserId()))
        {
            GamePlat.DoAction(platActionID.actionShowToast, "登录失败，请重新登录");
            return;
        }

        // Order body for goods 988 at price 20, count 1. pay_scene_id defaults to 100001; the
        // offer panel passes 600000.
        SimpleJson.JsonObject jsonObject = new SimpleJson.JsonObject();
        jsonObject["goodsid"] = 988;
        jsonObject["goodscount"] = 1;
        jsonObject["goodsname"] = "50张汽车卡";
        jsonObject["price"] = 20;
        jsonObject["needprotect"] = false;
        jsonObject["goodsdesc"] = "获得50张汽车卡";
        jsonObject["goodsfile"] = string.Empty;
        jsonObject["coin"] = 0;
        jsonObject["goodtype"] = 0;
        jsonObject["flag"] = 0;
        jsonObject["itemtype"] = 1;
        jsonObject["goodsType"] = 0;
        jsonObject["priorityMoney"] = 0;
        jsonObject["gameid"] = payGameId;
        jsonObject["userid"] = int.Parse(PrefsData.GetUserId());
        jsonObject["passfield"] = string.Empty; ;
        jsonObject["pay_scene_id"] = paySceneId;
        jsonObject["scene_detail"] = string.Empty;
        jsonObject["extra"] = string.Empty;

        // The serialized order goes to the platform pay call; no reward is granted here.
        string jsonContent = SimpleJson.SimpleJson.SerializeObject(jsonObject);
        GamePlat.Pay(jsonContent);
    }

    public void BuyTenFunc(int paySceneId = 100001)
    {
        if (string.IsNullOrEmpty(PrefsData.GetUserId()))
        {
            GamePlat.DoAction(platActionID.actionShowToast, "登录失败，请重新登录");
            return;
        }

        // Same order layout as BuyTweentyFunc, for goods 958 at price 10.
        SimpleJson.JsonObject jsonObject = new SimpleJson.JsonObject();
        jsonObject["goodsid"] = 958;
        jsonObject["goodscount"] = 1;
        jsonObject["goodsname"] = "25张汽车卡";
        jsonObject["price"] = 10;
        jsonObject["needprotect"] = false;
        jsonObject["goodsdesc"] = "获得25张汽车卡";
        jsonObject["goodsfile"] = string.Empty;
        jsonObject["coin"] = 0;
        jsonObject["goodtype"] = 0;
        jsonObject["flag"] = 0;
        jsonObject["itemtype"] = 1;
        jsonObject["goodsType"] = 0;
        jsonObject["priorityMoney"] = 0;
        jsonObject["gameid"] = payGameId;
        jsonObject["userid"] = int.Parse(PrefsData.GetUserId());
        jsonObject["passfield"] = string.Empty; ;
        jsonObject["pay_scene_id"] = paySceneId;
        jsonObject["scene_detail"] = string.Empty;
        jsonObject["extra"] = string.Empty;

        string jsonContent = SimpleJson.SimpleJson.SerializeObject(jsonObject);
        GamePlat.Pay(jsonContent);
    }

    public void OnBuyThity()
    {
        BuyThityFunc(100001);
    }

    public void BuyThityFunc(int paySceneId = 100001)
    {
        if (string.IsNullOrEmpty(PrefsData.GetUserId()))
        {
            GamePlat.DoAction(platActionID.actionShowToast, "登录失败，请重新登录");
            return;
        }

        // Same order layout again, for goods 959 at price 30.
        SimpleJson.JsonObject jsonObject = new SimpleJson.JsonObject();
        jsonObject["goodsid"] = 959;
        jsonObject["goodscount"] = 1;
        jsonObject["goodsname"] = "75张汽车卡";
        jsonObject["price"] = 30;
        jsonObject["needprotect"] = false;
        jsonObject["goodsdesc"] = "获得75张汽车卡";
        jsonObject["goodsfile"] = string.Empty;
        jsonObject["coin"] = 0;
        jsonObject["goodtype"] = 0;
        jsonObject["flag"] = 0;
        jsonObject["itemtype"] = 1;
        jsonObject["goodsType"] = 0;
        jsonObject["priorityMoney"] = 0;
        jsonObject["gameid"] = payGameId;
        jsonObject["userid"] = int.Parse(PrefsData.GetUserId());
        jsonObject["passfield"] = string.Empty; ;
        jsonObject["pay_scene_id"] = paySceneId;
        jsonObject["scene_detail"] = string.Empty;
        jsonObject["extra"] = string.Empty;

        string jsonContent = SimpleJson.SimpleJson.SerializeObject(jsonObject);
        GamePlat.Pay(jsonContent);
    }

    public void OnTweentyCar()
    {
        // Fifty cars in all: 1 epic, then 10 rare, then 39 draws.
        List<int> idLis = new List<int>();

        for (int i = 0; i < 1; i++)
        {
            int carId = epicCar[Random.Range(0, epicCar.Length)];
            OnItimCar(carId);
            idLis.Add(carId);
        }

        for (int j = 0; j < 10; j++)
        {
            int carId = rareCar[Random.Range(0, rareCar.Length)];
            OnItimCar(carId);
            idLis.Add(carId);
        }

        for (int m = 0; m < 39; m++)
        {
            // Range(0, 10) returns 0 to 9, so rolls of 0 and 1 pick from the combined rare and
            // epic table.
            int prolity = Random.Range(0, 10);
            //不常见 20% 常见 80%
            if (prolity < 2)
            {
                int carId = unNormalCar[Random.Range(0, unNormalCar.Length)];
                OnItimCar(carId);
                idLis.Add(carId);
            }
            else
            {
                int carId = normalCar[Random.Range(0, normalCar.Length)];
                OnItimCar(carId);
                idLis.Add(carId);
            }
        }

        buyItemSprite.gameObject.SetActive(true);
        buyItemSprite.OnSetData(idLis);
    }

    public void OnThridCar()
    {
        // Seventy-five cars: 3 epic, then 15 rare, then 57 draws with the same split as
        // OnTweentyCar.
        List<int> idLis = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            int carId = epicCar[Random.Range(0, epicCar.Length)];
            OnItimCar(carId);
            idLis.Add(carId);
        }

        for (int j = 0; j < 15; j++)
        {
            int carId = rareCar[Random.Range(0, rareCar.Length)];
            OnItimCar(carId);
            idLis.Add(carId);
        }

        for (int m = 0; m < 57; m++)
        {
            int prolity = Random.Range(0, 10);
            //不常见 20% 常见 80%
            if (prolity < 2)
            {
                int carId = unNormalCar[Random.Range(0, unNormalCar.Length)];
                OnItimCar(carId);
                idLis.Add(carId);
            }
            else
            {
                int carId = normalCar[Random.Range(0, normalCar.Length)];
                OnItimCar(carId);
                idLis.Add(carId);
            }
        }

        buyItemSprite.gameObject.SetActive(true);
        buyItemSprite.OnSetData(idLis);
    }

    public void OnTenRareCar()
    {
        // Twenty-five cars: 5 rare, then 20 draws where only a roll of 0 picks the combined rare
        // and epic table.
        List<int> idLis = new List<int>();

        for (int i = 0; i < 5; i++)
        {
            int carId = rareCar[Random.Range(0, rareCar.Length)];
            OnItimCar(carId);
            idLis.Add(carId);
        }

        for (int m = 0; m < 20; m++)
        {
            int prolity = Random.Range(0, 10);
            //不常见 10% 常见 90%
            if (prolity < 1)
            {
                int carId = unNormalCar[Random.Range(0, unNormalCar.Length)];
                OnItimCar(carId);
                idLis.Add(carId);
            }
            else
            {
                int carId = normalCar[Random.Range(0, normalCar.Length)];
                OnItimCar(carId);
                idLis.Add(carId);
            }
        }

        buyItemSprite.gameObject.SetActive(true);
        buyItemSprite.OnSetData(idLis); 
    }

    void OnItimCar(int carId)
    {
        // The id must exist in CarDataDic, or the lookup throws. An owned car gets addnum added to
        // its stored entry, and a new one is stored as "id_valuenum".
        var m_Model = DataManager.CarDataDic[carId];
        if (m_Model != null)
        {
            if (PrefsData.isHasCar("PlayerAllCar", carId.ToString()))
                PrefsData.UpdateCarString("PlayerAllCar", m_Model.id.ToString(), m_Model.addnum);
            else
                PrefsData.SetCarString("PlayerAllCar", m_Model.id.ToString() + '_' + m_Model.valuenum.ToString());
        }
    }

    public void OnAdvioBack()
    {
        // Searches from the last card and stops at the first whose car id matches carIdNum. If
        // none matches, nothing happens.
        for (int i = contentParent.childCount - 1; i >= 0; i--)
        {
            var go = contentParent.GetChild(i).gameObject;
            var cItemCtrl = go.GetComponent<ShopItemCtrl>();

            if (cItemCtrl != null && cItemCtrl.BackCarId() == carIdNum)
            {
                cItemCtrl.OnCardBack();
                return;
            }
        }
    }

    public void OnAdvioFailBack()
    {
        for (int i = contentParent.childCount - 1; i >= 0; i--)
        {
            var go = contentParent.GetChild(i).gameObject;
            var cItemCtrl = go.GetComponent<ShopItemCtrl>();

            if (cItemCtrl != null && cItemCtrl.BackCarId() == carIdNum)
            {
                cItemCtrl.FailBack();
                return;
            }
        }
    }

    public void SetCarId(int carId)
    {
        carIdNum = carId;
    }

    public void OnSetCarItem(int carId)
    {
        // Shows the card view for the car just won.
        carItemSprite.gameObject.SetActive(true);
        carItemSprite.OnInit(carId);
    }

    private void OnCloseShopPanel()
    {

        // Destroy is deferred to the end of the frame, unlike the DestroyImmediate in
        // OnCreatorItem. The list is rebuilt the next time OnCreatorItem runs.
        for (int index = contentParent.childCount - 1; index >= 0; index--)
            Destroy(contentParent.GetChild(index).gameObject);
        gameObject.SetActive(false);
    }
}
