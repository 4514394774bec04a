/*
 * Holds the string keys that name each game event. GEventsManager builds one G_Event on the UI
 * channel from each key, and Game passes these same keys straight to G_EventHandler.SendEvent, so
 * senders and listeners match only through these strings.
 */
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Every value equals its own field name, so keys stay unique as long as field names do. A new
    /// event needs a key here, a matching G_Event field in GEventsManager and a Reset call in that
    /// class's OnDestroyScene.
    /// </summary>
    public class EventsName
    {
       // 加金币
       public static string AddCoinsEventName = "AddCoinsEventName";
       // 升级停车位汽车成功
       public static string UpgrateParkingCarSuccessEventName = "UpgrateParkingCarSuccessEventName";
       // 升级停车位汽车失败
       public static string UpgrateParkingCarFailedEventName = "UpgrateParkingCarFailedEventName";
       // 拖动相同
       public static string OnDragSameLevelEventName = "OnDragSameLevelEventName";
       // 停止拖动相同
       public static string OnStopDragSameLevelEventName = "OnStopDragSameLevelEventName";
       // 更新汽车价格
       public static string OnRefreshCarPriceEventName = "OnRefreshCarPriceEventName";
       // 刷新拥有的金币
       public static string OnRefreshOwnCoinsEventName = "OnRefreshOwnCoinsEventName";
       // 刷新拥有的钻石
       public static string OnRefreshOwnDiamondsEventName = "OnRefreshOwnDiamondsEventName";
       // 刷新停车区进度条
       public static string OnRefreshParkingProgressEventName = "OnRefreshParkingProgressEventName";
       // 刷新停车区数量
       public static string OnRefreshParkingNumEventName = "OnRefreshParkingNumEventName";
       // 完成新手引导
       public static string OnFinishToturialEventName = "OnFinishToturialEventName";
       // 修改中心点汽车
       public static string OnChangeCenterCarEventName = "OnChangeCenterCarEventName";
       // 复活
       public static string OnReviveEventName = "OnReviveEventName";
       // 游戏成功
       public static string OnSuccessEventName = "OnSuccessEventName";
       // 游戏失败
       public static string OnFailedEventName = "OnFailedEventName";
       // 进度
       public static string OnProgressEventName = "OnProgressEventName";
       // 碰撞垃圾物体
       public static string OnGarbageEventName = "OnGarbageEventName";
       // 停止碰撞垃圾物体
       public static string OnStopGarbageEventName = "OnStopGarbageEventName";
       // 触发引导详解碰撞器
       public static string OnToturialColliderEventName = "OnToturialColliderEventName";
       // 刷新红点
       public static string OnRefreshRedPointEventName = "OnRefreshRedPointEventName";
       // 每日任务获取的金币效果
       public static string OnShowCountLabelEventName = "OnShowCountLabelEventName";
       // 显示幸运宝箱
       public static string OnShowLuckyBoxEventName = "OnShowLuckyBoxEventName";
       // 显示转盘
       public static string OnShowBonusEventName = "OnShowBonusEventName";
    }
}
