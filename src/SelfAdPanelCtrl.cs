/*
 * Closes the panel: it asks the platform layer to pop its web view, then hides this object.
 */
using UnityEngine;
using static SDK.Scripts.App.GameSDK;

public class SelfAdPanelCtrl : MonoBehaviour 
{

    private void ClosePanel()
    {
        GamePlat.DoAction(SDK.Scripts.Plat.platActionID.actionPopWebView, null);
        gameObject.SetActive(false);
    }
}
