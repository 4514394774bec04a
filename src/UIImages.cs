using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
/// <summary>
/// Values start at 1, so the default 0 matches no sprite.
/// </summary>
public enum UISpriteNameType
{
    ruleBg = 1,
    tips,
    coins,
    crystal,
    adsIcon,
    close,
    usegoods,
    rateFive,
    newCar,
    newCarTag,
    priceTag,
    huoErBallRole,
    tryFor,
    btnEnabled,
    btnDisabled2,
    topTag,
    footTag,
    tryForSecond,
    huoErBallRole2,
    mask,
    tips2,
}

public class UIImages : MonoBehaviour
{
    [Serializable]
	public class SpriteData
	{
		public UISpriteNameType nameType;
		public Sprite spriteData;
	}
	public string language;
	public List<SpriteData> spriteList = new List<SpriteData>();

    /// <summary>
    /// Uses the first matching entry; when there is none, the image is left unchanged.
    /// </summary>
    public void GetSpriteByName(Image curImage, UISpriteNameType typeName)
    {
        for (int i = 0; i < spriteList.Count; i++)
        {
            if (typeName == spriteList[i].nameType)
            {
                curImage.sprite = spriteList[i].spriteData;
                curImage.SetNativeSize();
                break;
            }
        }
    }

    /// <summary>
    /// Runs in the editor; for English sets, it reports empty slots and sprites whose names lack
    /// "_eng".
    /// </summary>
    void OnValidate()
    {
        for (int i = 0; i < spriteList.Count; i++)
        {
			if(language == "english"){
				if(spriteList[i].spriteData == null){
					Debug.LogError("没有赋值名字：" + spriteList[i].nameType);
				}else if(!spriteList[i].spriteData.name.Contains("_eng")){
					Debug.LogError("要赋值英文了：" + spriteList[i].spriteData.name);
				}
			}
		}
	}
}
