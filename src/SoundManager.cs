using UnityEngine;

/// <summary>
/// The parking game's sound manager: RoadCar's SoundManager does the playing, this adds the
/// parking game's clips.
/// </summary>
public class SoundManager : RoadCar.Sprite.SoundManager
{
    public AudioClip shacheClip;            //刹车声音
    public AudioClip shacheChenggongClip;   //停车成功声音
    public AudioClip xingshiClip;           //行驶声音
    public AudioClip pengzhuangClip;        //碰撞声音

    public static new SoundManager GetInstance()
    {
        return RoadCar.Sprite.SoundManager.GetInstance() as SoundManager;
    }
}
