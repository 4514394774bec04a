/*
 * Keeps one G_Event object per key from EventsName, all on the UI channel, behind a lazily created
 * singleton so every script reaches the same event objects through Instance. OnDestroyScene tears
 * this down. It first drops the static reference and then resets every event of the object it was
 * called on. The next Instance read therefore builds a fresh manager with new event objects, while
 * code still holding the old reference keeps seeing the reset ones.
 */
using UnityEngine;
using G_Engine;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to get a manager, and each event
    /// field is created from its initializer when that manager is built.
    /// </summary>
    public class GEventsManager
    {
        /// <summary>
        /// 加金币
        /// </summary>
        public G_Event AddCoinsEvent = new G_Event(G_EventChannel.UI, EventsName.AddCoinsEventName);
        /// <summary>
        /// 升级停车位汽车成功
        /// </summary>
        public G_Event UpgrateParkingCarSuccessEvent = new G_Event(G_EventChannel.UI, EventsName.UpgrateParkingCarSuccessEventName);
        /// <summary>
        /// 升级停车位汽车失败
        /// </summary>
        public G_Event UpgrateParkingCarFailedEvent = new G_Event(G_EventChannel.UI, EventsName.UpgrateParkingCarFailedEventName);
        /// <summary>
        /// 拖动相同
        /// </summary>
        public G_Event OnDragSameLevelEvent = new G_Event(G_EventChannel.UI, EventsName.OnDragSameLevelEventName);
        /// <summary>
        /// 停止拖动相同
        /// </summary>
        public G_Event OnStopDragSameLevelEvent = new G_Event(G_EventChannel.UI, EventsName.OnStopDragSameLevelEventName);
        /// <summary>
        /// 更新汽车价格
        /// </summary>
        public G_Event OnRefreshCarPriceEvent = new G_Event(G_EventChannel.UI, EventsName.OnRefreshCarPriceEventName);
   
        /// <summary>
        /// 刷新拥有的金币
        /// </summary>
        public G_Event OnRefreshOwnCoinsEvent = new G_Event(G_EventChannel.UI, EventsName.OnRefreshOwnCoinsEventName);
     
        /// <summary>
        /// 刷新拥有的钻石
        /// </summary>
        public G_Event OnRefreshOwnDiamondsEvent = new G_Event(G_EventChannel.UI, EventsName.OnRefreshOwnDiamondsEventName);
        /// <summary>
        /// 刷新停车区进度条
        /// </summary>
        public G_Event OnRefreshParkingProgressEvent = new G_Event(G_EventChannel.UI, EventsName.OnRefreshParkingProgressEventName);
        /// <summary>
        /// 刷新停车区数量
        /// </summary>
        public G_Event OnRefreshParkingNumEvent = new G_Event(G_EventChannel.UI, EventsName.OnRefreshParkingNumEventName);
        /// <summary>
        /// 完成新手引导
        /// </summary>
        public G_Event OnFinishToturialEvent = new G_Event(G_EventChannel.UI, EventsName.OnFinishToturialEventName);
        /// <summary>
        /// 修改中心点汽车
        /// </summary>
        public G_Event OnChangeCenterCarEvent = new G_Event(G_EventChannel.UI, EventsName.OnChangeCenterCarEventName);
        /// <summary>
        /// 复活
        /// </summary>
        public G_Event OnReviveEvent = new G_Event(G_EventChannel.UI, EventsName.OnReviveEventName);
        /// <summary>
        /// 游戏成功
        /// </summary>
        public G_Event OnSuccessEvent = new G_Event(G_EventChannel.UI, EventsName.OnSuccessEventName);
        /// <summary>
        /// 游戏失败
        /// </summary>
        public G_Event OnFailedEvent = new G_Event(G_EventChannel.UI, EventsName.OnFailedEventName);
        /// <summary>
        /// 进度
        /// </summary>
        public G_Event OnProgressEvent = new G_Event(G_EventChannel.UI, EventsName.OnProgressEventName);
        /// <summary>
        /// 碰撞垃圾物体
        /// </summary>
        public G_Event OnGarbageEvent = new G_Event(G_EventChannel.UI, EventsName.OnGarbageEventName);
        /// <summary>
        /// 停止碰撞垃圾物体
        /// </summary>
        public G_Event OnStopGarbageEvent = new G_Event(G_EventChannel.UI, EventsName.OnStopGarbageEventName);
        /// <summary>
        /// 触发引导详解碰撞器
        /// </summary>
        public G_Event OnToturialColliderEvent = new G_Event(G_EventChannel.UI, EventsName.OnToturialColliderEventName);
        /// <summary>
        /// 刷新红点
        /// </summary>
        public G_Event OnRefreshRedPointEvent = new G_Event(G_EventChannel.UI, EventsName.OnRefreshRedPointEventName);
        /// <summary>
        /// 每日任务获取的金币效果
        /// </summary>
        public G_Event OnShowCountLabelEvent = new G_Event(G_EventChannel.UI, EventsName.OnShowCountLabelEventName);
        /// <summary>
        /// 显示幸运宝箱
        /// </summary>
        public G_Event OnShowLuckyBoxEvent = new G_Event(G_EventChannel.UI, EventsName.OnShowLuckyBoxEventName);
        /// <summary>
        /// 显示转盘
        /// </summary>
        public G_Event OnShowBonusEvent = new G_Event(G_EventChannel.UI, EventsName.OnShowBonusEventName);

        /// <summary>
        /// Null until the first Instance read, and null again after OnDestroyScene.
        /// </summary>
        private static GEventsManager _instance;
        public static GEventsManager Instance
        {
            get
            {
                // The null-coalescing assignment creates a manager only when _instance is null,
                // which includes the first read after OnDestroyScene has cleared it.
                return _instance ?? (_instance = new GEventsManager());
            }
        }

        private GEventsManager()
        {
        }


        /// <summary>
        /// The Reset calls act on this object's own fields, not on whatever _instance holds.
        /// Calling this through a reference kept from before an earlier teardown resets that old
        /// object's events but still clears the current singleton.
        /// </summary>
        public void OnDestroyScene()
        {
            // Clearing the static field before the resets does not change which events get reset,
            // since they are reached through this object; it only makes the next Instance call
            // build a new manager.
            _instance = null;
            // All 23 event fields are reset below; an event added to the class needs its own Reset
            // line here, or it alone is left untouched.
            AddCoinsEvent.Reset();
            UpgrateParkingCarSuccessEvent.Reset();
            UpgrateParkingCarFailedEvent.Reset();
            OnDragSameLevelEvent.Reset();
            OnStopDragSameLevelEvent.Reset();
            OnRefreshCarPriceEvent.Reset();
            OnRefreshOwnCoinsEvent.Reset();
            OnRefreshOwnDiamondsEvent.Reset();
            OnRefreshParkingProgressEvent.Reset();
            OnRefreshParkingNumEvent.Reset();
            OnFinishToturialEvent.Reset();
            OnChangeCenterCarEvent.Reset();
            OnReviveEvent.Reset();
            OnSuccessEvent.Reset();
            OnFailedEvent.Reset();
            OnProgressEvent.Reset();
            OnGarbageEvent.Reset();
            OnStopGarbageEvent.Reset();
            OnToturialColliderEvent.Reset();
            OnRefreshRedPointEvent.Reset();
            OnShowCountLabelEvent.Reset();
            // The last two resets run in a different order from their declarations; nothing in
            // this method depends on that order.
            OnShowBonusEvent.Reset();
            OnShowLuckyBoxEvent.Reset();
        }
    }
    }
