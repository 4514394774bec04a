/*
 * Represents one parking slot on the board: it holds a car type, shows its sprite and level,
 * repeatedly plays a coin-produce animation, plays box-opening and merge animations, highlights
 * itself while a same-level car is dragged, and can host a timed mystery box. The slot's state
 * (mCarType, mLevel, mWaitTime) is set through SetCarType, usually via ChangeCar, while
 * DelayAnimation, AnimationCallBack and Reset also write the car back to the shared park list at
 * the slot's Index. The coin loop is the named coroutine ProduceCroutine, which restarts itself
 * while a car is present. canChange stops OnEnable from reloading the saved car during box
 * animations or a mystery box. Init must run first to give the slot its index.
 */
using DG.Tweening;
using G_Engine;
using SCREEN.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar {
    public class PackingSquare : MonoBehaviour {
        /// <summary>
        /// -1 until Init runs; while it is -1 OnEnable never reads the saved park list.
        /// </summary>
        private int mIndex = -1;
        private int mLevel = 0;
        private CarType mCarType;
        /// <summary>
        /// Cleared during box animations and mystery boxes so OnEnable does not overwrite the slot
        /// from the saved list at that time; OnDisable sets it back to true.
        /// </summary>
        public bool canChange = true;
        public Image mCarImage;
        public Image mHighLight;
        public Text mProduceText;
        public SkeletonAnimation animation;
        public Text mLevelText;
        public bool mLock;
        public GameObject mLevelIcon;
        public GameObject mMysteryBox;
        /// <summary>
        /// Temporary merge sprites made in UpdateCars; destroyed by the tween callback or by
        /// OnDisable if the slot is disabled mid-merge.
        /// </summary>
        private GameObject icon1, icon2;
        /// <summary>
        /// Holds the looping highlight tween so StopHighLight can kill it.
        /// </summary>
        private Tween tween;
        /// <summary>
        /// Default wait before the first produce; SetCarType replaces it with the per-type time.
        /// </summary>
        private float mWaitTime = 3f;

        private void Start() {

            // Subscribed in Start and removed in OnDestroy, so the slot keeps receiving highlight
            // events while disabled.
            GEventsManager.Instance.OnDragSameLevelEvent.OnCallBackEventInt += HighLightSameLevel;
            GEventsManager.Instance.OnStopDragSameLevelEvent.OnCallBackEventInt += StopHighLight;
        }
        private void OnDestroy() {
            GEventsManager.Instance.OnDragSameLevelEvent.OnCallBackEventInt -= HighLightSameLevel;
            GEventsManager.Instance.OnStopDragSameLevelEvent.OnCallBackEventInt -= StopHighLight;
        }

        private void Update() {
        }

        private void OnEnable() {
            // Restarts the coin loop that OnDisable stopped for a slot that already holds a car.
            if (mCarType != CarType.Null)
                StartCoroutine("ProduceCroutine");
            // Loads the saved car only for an indexed, locally empty slot that is not
            // mid-animation, and starts its loop.
            if (canChange && mIndex != -1 && mCarType == CarType.Null && (PlayerInfoManager.Instance.playerInfo.parkingList[mIndex] != CarType.Null))
            {
                SetCarType(PlayerInfoManager.Instance.playerInfo.parkingList[mIndex]);
                StartCoroutine("ProduceCroutine");
            }
        }

        private void OnDisable() {
            // Stopping by name matches every start of ProduceCroutine, since each one uses the
            // string form.
            StopCoroutine("ProduceCroutine");
            animation.Reset();
            animation.gameObject.SetActive(false);
            // Reset here so an animation cut short by disabling does not leave the slot blocked
            // from reloading.
            canChange = true;

            // Removes merge icons left by a merge animation cut short.
            if (icon1 != null)
                Destroy(icon1);
            if (icon2 != null)
                Destroy(icon2);
            icon1 = null;
            icon2 = null;
        }

        /// <summary>
        /// Each run waits mWaitTime, produces once and starts a fresh copy of itself, so the loop
        /// ends only when the car is cleared or the coroutine is stopped.
        /// </summary>
        IEnumerator ProduceCroutine() {
            //等待mWaitTime时间后进行金币的产出
            yield return new WaitForSeconds(mWaitTime);
            ProduceCoins();

            //开启下一次produce
            if (mCarType != CarType.Null)
                StartCoroutine("ProduceCroutine");
        }
        /// <summary>
        /// 产出金币
        /// </summary>
        void ProduceCoins() {
            //如果汽车不为空
            if (mCarType != CarType.Null) {
                //显示UI
                mProduceText.enabled = true;
                //刷新UI
                mProduceText.text = "+" + Cars.CarsModelData[mCarType].produce.GetShowNum();
                //产出金币动画
                var tween = mProduceText.transform.DOLocalMoveY(228, 0.5f);


                // This method only animates and sends the refresh event; no coin amount is added
                // here.
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnCoinsEventName);
                // When the float up to y = 228 ends, the text is hidden and snapped back to y =
                // 100 at once, so every produce starts from the same spot.
                tween.onComplete = () => {
                    mProduceText.enabled = false;
                    mProduceText.transform.DOLocalMoveY(100, 0.0f);
                };
            }
        }
        /// <summary>
        /// 车子升级方法
        /// </summary>
        /// <param name="level">升级等级</param>
        /// <param name="playAnimation">是否播放动画</param>
        public void ProduceCar(int level, bool playAnimation = true, CarBoxType boxType = CarBoxType.Red) {
            // Runs through a coroutine so the animation can wait for popups to close.
            StartCoroutine(DelayAnimation(level, playAnimation, boxType));
        }
        private IEnumerator DelayAnimation(int level, bool playAnimation, CarBoxType boxType) {
            // The park list gets the new car before any delay, so saved state already holds it
            // while the animation plays.
            ScreenDataManager.Instance.ChangeParkList(Index, (CarType)level);
            // Waits half a second once if a popup is open, then checks again; if a popup is still
            // open the animation is skipped and the car appears at once.
            if (ScreenManager.Instance.HasPopups()) {
                yield return new WaitForSeconds(0.5f);
            }
            //如果帧动画状态
            if (playAnimation && !ScreenManager.Instance.HasPopups()) {
                //帧动画激活
                animation.gameObject.SetActive(true);
                // Blocks reloading from the saved list until DelayChangeCar finishes.
                canChange = false;

      
                StartCoroutine(DelayChangeCar(level, boxType));
            }
            else {
                ChangeCar(level);
            }
            yield return null;
        }

        private IEnumerator DelayChangeCar(int level, CarBoxType boxType = CarBoxType.Red) {
            switch(boxType) {
                case CarBoxType.Red :
                    // Waits one second less than the animation's end time, so the car appears
                    // about a second before the box animation ends; an EndTime of 2.5 gives a 1.5
                    // second wait. Box types not listed here do not wait.
                    yield return new WaitForSeconds(animation.state.SetAnimation(0, "hongxiang", false).EndTime - 1);
                    break;
                case CarBoxType.Green :
                    yield return new WaitForSeconds(animation.state.SetAnimation(0, "lvxiang", false).EndTime - 1);
                    break;
                case CarBoxType.Yellow:
                    yield return new WaitForSeconds(animation.state.SetAnimation(0, "huangxiang", false).EndTime - 1);
                    break;
            }

            ChangeCar(level);
            canChange = true;
        }

        /// <summary>
        /// Empties the slot and writes CarType.Null to the park list; Level reads 0 afterwards.
        /// </summary>
        public void Reset() {
            mCarType = CarType.Null;
            mLevel = 0;
            mProduceText.enabled = false;
            mCarImage.gameObject.SetActive(false);
            mLevelIcon.SetActive(false);
            mHighLight.enabled = false;
            StopCoroutine("ProduceCroutine");
            ScreenDataManager.Instance.ChangeParkList(Index, mCarType);
        }

        /// <summary>
        /// Reads the model by car type and the produce time by the type's int value, so both tables
        /// must have an entry for car.
        /// </summary>
        public void SetCarType(CarType car) {
            mCarType = car;
            CarModel model = Cars.CarsModelData[car];
            mLevel = model.level;
            mLevelText.text = mLevel.ToString();
            mProduceText.text = model.produce.GetShowNum();
            //图片改变
            mCarImage.overrideSprite = CarsManager.Instance.GetCarSprite(car);
            mCarImage.gameObject.SetActive(true);
            mLevelIcon.SetActive(true);
            mWaitTime = Cars.CarProduceCoinTime[(int)car];
        }

        /// <summary>
        /// Merges into this slot: an empty slot upgrades at once, otherwise two copies of the
        /// current sprite move out 200 units and back, 0.12 seconds each way, before the upgrade
        /// runs.
        /// </summary>
        public void UpdateCars(int origin) {
            //原本为空时不可以播放动画
            if (mCarType == CarType.Null) {
                AnimationCallBack(origin);
                return;
            }

            var drag = this.GetComponentInChildren<DragMe>();
            if (drag != null) {
                // Dragging stays disabled until AnimationCallBack enables it again.
                drag.enabled = false;
            }
            AudioManager.Instance.PlayAudio2D(Audios.ResultType, Audios.Combine);
            icon1 = new GameObject("icon1");
            icon1.transform.SetParent(transform, false);
            icon1.transform.SetAsLastSibling();
            Image image1 = icon1.AddComponent<Image>();
            CanvasGroup canvasGroup1 = icon1.AddComponent<CanvasGroup>();
            // The temporary icons let pointer events pass to the slot underneath.
            canvasGroup1.blocksRaycasts = false;

            // The sprite list is indexed by level - 1, so a level 3 car uses entry 2.
            image1.sprite = CarsManager.Instance.mSpriteList[mLevel - 1].mCarSprite;
            image1.SetNativeSize();
            icon2 = new GameObject("icon2");
            icon2.transform.SetParent(transform, false);
            icon2.transform.SetAsLastSibling();
            Image image2 = icon2.AddComponent<Image>();
            CanvasGroup canvasGroup2 = icon2.AddComponent<CanvasGroup>();
            canvasGroup2.blocksRaycasts = false;
            image2.sprite = CarsManager.Instance.mSpriteList[mLevel - 1].mCarSprite;
            image2.SetNativeSize();
            icon1.transform.localScale = Vector3.one * 0.6f;
            icon2.transform.localScale = Vector3.one * 0.6f;

            icon1.transform.DOLocalMoveX(200, 0.12f).SetLoops(2, LoopType.Yoyo);
            icon2.transform.DOLocalMoveX(-200, 0.12f).SetLoops(2, LoopType.Yoyo).onComplete = () => {
                AnimationCallBack(origin);
                Destroy(icon1);
                icon1 = null;
                Destroy(icon2);
                icon2 = null;

            };
        }


        /// <summary>
        /// Sends the upgrade event with origin and 0, raises the level by one (4 becomes 5), plays
        /// the merge effect, writes (CarType)5 to the park list, shows the new car and adds XP
        /// equal to the new level.
        /// </summary>
        private void AnimationCallBack(int origin) {
            object[] parameters = new object[] {
                origin,
                0
            };
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.UpgrateParkingCarSuccessEventName, parameters);
            //升级等级 
            mLevel++;
            bool shouldShowTip = mLevel > PlayerInfoManager.Instance.playerInfo.currentLevel;
            //升级特效
            animation.gameObject.SetActive(true);
            animation.state.SetAnimation(0, "hebing", false);
            ScreenDataManager.Instance.ChangeParkList(Index, (CarType)mLevel);

            this.ChangeCar(mLevel);
            //满足条件后进入主场景
            if (!PlayerInfoManager.Instance.playerInfo.hasFinishedToturial) {
                // Sent on every merge until the tutorial flag is set.
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnFinishToturialEventName);

            }
            ParkingLevelManager.Instance.AddXP(mLevel);

            var drag = GetComponentInChildren<DragMe>();
            if (drag != null) {
                drag.enabled = true;
            }
        }
        public void Init(CarType car, int index) {
            mIndex = index;
            // A Null car leaves the slot empty without writing to the park list.
            if (car != CarType.Null)
                ChangeCar((int)car);
        }
        public int Level {
            get {
                return mLevel;
            }
        }

        public int Index {
            get {
                return mIndex;
            }
        }

        public void ChangeCar(int level) {
            // The loop starts only when the slot was empty, so an existing loop is not doubled.
            if (level != 0 && mCarType == CarType.Null) {
                StartCoroutine("ProduceCroutine");
            }
            SetCarType((CarType)level);
        }

        public void HighLightSameLevel(int level) {
            if (mLevel == level && !mLock) {
                mHighLight.enabled = true;
                // Fades the highlight alpha to 1 over 1.5 seconds and back, forever; locked slots
                // or other levels are ignored. Each call overwrites the tween field.
                tween = DOTween.ToAlpha(() => mHighLight.color, x => mHighLight.color = x, 1, 1.5f).SetLoops(-1,LoopType.Yoyo);
            }
        }
        public void StopHighLight(int level) {
            // Ignores its level argument and restores alpha 0.5, the value the next highlight
            // fades from.
            if (tween != null) {
                tween.Kill(false);
                mHighLight.enabled = false;
                mHighLight.color = new Color(mHighLight.color.r, mHighLight.color.g, mHighLight.color.b, 0.5f);
            }
        }

        /// <summary>
        /// 生产神秘箱子
        /// </summary>
        public void ProduceMysteryBox() {
            // Blocks reloading from the saved list for the 10 seconds of the box timer.
            canChange = false;
            mMysteryBox.SetActive(true);
            StartCoroutine("DisableMysteryBox");
        }
        /// <summary>
        /// 禁用神秘宝箱
        /// </summary>
        /// <returns></returns>
        IEnumerator DisableMysteryBox() {
            yield return new WaitForSeconds(10);
            canChange = true;
            // Cycles the park list only if the box is still showing, so a box already clicked is
            // not cycled twice.
            if (mMysteryBox.activeSelf) {
                mMysteryBox.SetActive(false);
                //形成新的队列
                ScreenDataManager.Instance.CyclePark(mIndex);
            }
        }

        /// <summary>
        /// 神秘宝箱按钮触发
        /// </summary>
        public void OnClickMysteryBox() {
            // Clicking hides the box and frees the slot at once; the running timer later only sets
            // canChange again, because the box is no longer active.
            mMysteryBox.SetActive(false);
            canChange = true;
            //弹窗瞬时
            ScreenManager.Instance.QueuePopup(Screens.MysteryBoxPopup, true, 0);
            //形成新的队列
            ScreenDataManager.Instance.CyclePark(mIndex);
        }
    }
}
