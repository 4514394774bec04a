/*
 * MonoBehaviour that, in Awake, instantiates the English UI prefab as an inactive child and keeps
 * its UIImages component, so that other code can get localized sprites through
 * LanguageCtrl.instance.
 */
using UnityEngine;
using System;

public class LanguageCtrl : MonoBehaviour
{
    /// <summary>
    /// Stays null until an instance has run Awake; the last instance to wake replaces any earlier
    /// one.
    /// </summary>
    protected static LanguageCtrl s_Instance;
    /// <summary>
    /// Our current Instance
    /// </summary>
    public static LanguageCtrl instance
    {
        get {
            return s_Instance; }
    }

    private UIImages uiImageSprite;
    public UIImages UIImages { get { return uiImageSprite; } }

    public GameObject UIChinesePrefab;
    public GameObject UIEnglishPrefab;

    public void Awake(){
        s_Instance = this;

        var curPrefab = UnityEngine.Object.Instantiate(UIEnglishPrefab);
        curPrefab.transform.SetParent(this.transform, false);
        curPrefab.SetActive(false);
        uiImageSprite = curPrefab.GetComponent<UIImages>();
    }
}
