/*
 * Offers one recommended purchase. OnInit stores the item id and shows the matching sprite.
 * OnClickBuy sends the purchase to ShopPantlCtrl for the known ids 958, 988 and 959, and reports
 * the click. Closing reports separately and hides the panel.
 */
using UnityEngine;
using FrameWork.Scripts.Module;
using static SDK.Scripts.App.GameSDK;

public class ShopSaleCarCtrl : MonoBehaviour 
{
    public tk2dSprite  priceCar;
    public ShopPantlCtrl shopPantlCtrl;
    /// <summary>
    /// Stays 958 until OnInit runs.
    /// </summary>
    private int _recomId = 958;
    public void OnInit(int recomIdInt)
    {
        _recomId = recomIdInt;
        // For example, id 988 gives sprite "tuijian988".
        priceCar.SetSprite("tuijian"+_recomId.ToString());
    }
    //958 988 959
    public void OnClickBuy()
    {
        // An id outside the three known ones buys nothing, but the report below is still sent.
        if (_recomId == 958)
        {
            shopPantlCtrl.BuyTenFunc(600000);
        }
        else if (_recomId == 988)
        {
            shopPantlCtrl.BuyTweentyFunc(600000);
        }
        else if (_recomId == 959)
        {
            shopPantlCtrl.BuyThityFunc(600000);
        }
        ModuleMgr.Module<GFW_Report>().RepertPayBox(1202, 0, 0);
    }

    public void OnClosePanel()
    {
        ModuleMgr.Module<GFW_Report>().RepertPayBox(1203, 0, 0);
        gameObject.SetActive(false);
    }
}
