/*
 * UIImages maps UISpriteNameType keys to sprites set in the inspector. GetSpriteByName scans the
 * list, gives the first matching sprite to an Image at native size, and leaves the Image unchanged
 * when nothing matches. OnValidate, which the editor runs when the inspector changes, reports
 * English sets that have missing sprites or sprite names without "_eng".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
public enum UISpriteNameType
{
    /// <summary>
    /// Values start at 1 and each following name is one higher. Unity stores enum fields as
    /// numbers, so inserting a name in the middle changes which sprite the saved SpriteData entries
    /// point to.
    /// </summary>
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
    FrontScreen_level,
    FrontScreen_shop,
    FrontScreen_mission,
    FrontScreen_soundOn,
    FrontScreen_soundOff,
    FrontScreen_register,
    FrontScreen_quit,
    GameScene_turnLeftSprite,
    GameScene_turnRightSprite,
    GameScene_AliveSprite,
    GameScene_BackHallSprite,
    GameScene_SuccessTitleSprite,
    GameScene_passReciveSprite,
    GameScene_passThreeReciveSprite,
    GameScene_FailTitleSprite,
    OfficeLine_title,
    OfficeLine_recive,
    OfficeLine_doubleRecive,
    DoubleProdect_button,
    DoubleProdect_doubleGet,
    LuckPopup_titleSprite,
    LuckPopup_reciveSprite,
    LuckPopup_freeReciveSprite,
    MySteryBox_titleSprite,
    NewCarCelePopup_titleSprite,
    NewCarCelePopup_revicerSprite,
    NewCarCelePopup_doubleSprite,
    CarPopup_titleSprite,
    CarPopup_levelSprite,
    CarPopup_pointSprite,
    CarPopup_SeletSprite,
    CarPopup_GraySSprite,
    NewParkingPopup_titleSprite,
    NewParkingPopup_levelSprite,
    NewParkingPopup_reciveSprite,
    NewParkingPopup_freeReciveSprite,
    NewParkingPopup_ParkingSprite,
    Shop_title,
    Register_title,
    Register_doubleReciver,
    Register_graydoubleReciver,
    RegisterDay_bgSprite,
    RegisterDay_lightSprite,
    RegisterDay_graySprite,
    RegisterDay_finishSprite,
    QuitGame_title,
    QuitGame_queding,
    QuitGame_quxiao,
    QuitGame_content,
    UpgradeCar_titleSprite,
    UpgradeCar_freeSprite,
    ToturialPopup_start,
}

public class UIImages : MonoBehaviour
{
    /// <summary>
    /// Serializable so that the list can be edited and saved in the inspector.
    /// </summary>
    [Serializable]
	public class SpriteData
	{
		public UISpriteNameType nameType;
		public Sprite spriteData;
	}
	/// <summary>
	/// Only the value "english" turns on the checks in OnValidate.
	/// </summary>
	public string language;
	public List<SpriteData> spriteList = new List<SpriteData>();

    /// <summary>
    /// The first match wins, and later duplicates of the same key are never used.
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
