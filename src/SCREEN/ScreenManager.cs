/*
 * Shows full-screen UI and popups built from prefabs loaded through Resources, keeping one
 * instance per name in a cache under mUIParent. PushScreen hides the current screen and brings the
 * requested one to the front. QueuePopup lines up popup names so only one popup shows at a time. A
 * queued name stays at the front of waitQueuePopup until its DelayQueuePopup run finishes, and
 * closing the current popup starts the next run for the new front entry. The instance is found
 * lazily in the scene and released in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MELDENEX.ElegantCar;

namespace SCREEN
{
    namespace UI
    {
        // 界面管理
        public class ScreenManager : MonoBehaviour
        {
            // 单例
            private static ScreenManager _instance;

            // 当前界面
            private BaseScreen mCurrentScreen;

            // 当前弹出
            private BaseScreen mCurrentPopup;

            // 已经显示的弹窗栈
            Stack<BaseScreen> mShowedPopup = new Stack<BaseScreen>();

            // 界面父节点
            public Transform mUIParent;
            // Screen路径
            public string mScreenPath;
            // Popup路径
            public string mPopupPath;

            // 等待弹出的Popup队列
            public Queue<string> waitQueuePopup = new Queue<string>();
            // 缓存界面
            private Dictionary<string, BaseScreen> mCacheScreen = new Dictionary<string, BaseScreen>();

            float mShowTime = 0.15f;
            float mShowSecondTime = 0.15f;

            /// <summary>
            /// Each popup close runs two tweens of these lengths back to back: 0.15 s up to
            /// mMaxScale, then 0.15 s down to zero, 0.3 s in all.
            /// </summary>
            float mHideTime = 0.15f;
            float mHideSecondTime = 0.15f;

            Vector3 mNormalScale = Vector3.one;
            /// <summary>
            /// At 1.05 the popup grows by 5% before it shrinks away.
            /// </summary>
            Vector3 mMaxScale = Vector3.one * 1.05f;
            Vector3 mMinScale = Vector3.one;

            // 提示
            public Tips tipsObj;

            public static ScreenManager Instance
            {
                get
                {
                    {
                        // The first access searches the scene and returns null when no
                        // ScreenManager exists. OnDestroy clears this field, so the next access
                        // searches again.
                        if (_instance == null)
                        {
                            _instance = FindObjectOfType<ScreenManager>();
                        }

                        return _instance;
                    }
                }
            }

            void Start()
            {
            }

            void Update()
            {

            }

            /// <summary>
            /// 添加缓存
            /// </summary> 
            public void QueuePopup(string name, bool closeCurrentPopup = true, float delay = 0)
            {
                waitQueuePopup.Enqueue(name);
                // A run starts only when this is the only queued entry and no popup is showing.
                // QueuePopup("A") starts A, and A's run dequeues it. QueuePopup("B") then sees
                // Count 1 but A still current, so B waits until closing A peeks it. While A's
                // delay is still running, A stays queued, so a second call sees Count 2 and starts
                // nothing.
                if (waitQueuePopup.Count == 1)
                {
                    if(mCurrentPopup == null)
                    {
                        StartCoroutine(DelayQueuePopup(name, closeCurrentPopup, delay));
                    }
                }
            }

            /// <summary>
            /// 延时载入界面
            /// </summary> 
            IEnumerator DelayQueuePopup(string name, bool closeCurrentPopup = true, float delay = 0f)
            {
                // Runs started by ClosePopup or after a missing prefab pass no delay, so only a
                // run started from QueuePopup uses the caller's delay.
                yield return new WaitForSeconds(delay);

                // 把当前界面往下移
                if (mCurrentPopup != null)
                {
                    // Moves the earlier popup to the back of the sibling order so the new one
                    // draws over it.
                    mCurrentPopup.transform.SetAsFirstSibling();
                    mCurrentPopup.Hide();
                }

                // The popup is current before its Show runs, so Show may close it at once.
                if (mCacheScreen.ContainsKey(name))
                {
                    mCurrentPopup = mCacheScreen[name];
                    mCacheScreen[name].Show();
                    // A cached popup restarts from zero scale each time it is shown again.
                    mCacheScreen[name].transform.localScale = Vector3.zero;
                }
                else
                {
                    // Passing true prefixes mPopupPath, while the cache key stays the bare name.
                    BaseScreen screen = CreateScreen(name, true);
                    // A missing popup is skipped: its entry leaves the queue and the next one shows.
                    if (screen == null)
                    {
                        waitQueuePopup.Dequeue();
                        if (waitQueuePopup.Count > 0)
                        {
                            // The next front entry starts with no delay.
                            StartCoroutine(DelayQueuePopup(waitQueuePopup.Peek()));
                        }
                        yield break;
                    }
                    mCacheScreen.Add(name, screen);
                    mCurrentPopup = screen;
                    screen.Show();
                }

                // The last sibling under the shared parent draws on top of the other screens and
                // popups.
                mCacheScreen[name].transform.SetAsLastSibling();
                mCurrentPopup = mCacheScreen[name];
                // Removes this run's entry from the front of the queue. Each run is started for
                // the front entry, so that entry holds this name.
                waitQueuePopup.Dequeue();
            }

            /// <summary>
            /// 压入一个全屏界面
            /// </summary> 
            public void PushScreen(string name)
            {
                // 把当前界面往下移
                if (mCurrentScreen != null)
                {
                    // Same layering step as for popups: the old screen goes to the back, then it
                    // is hidden.
                    mCurrentScreen.transform.SetAsFirstSibling();
                    mCurrentScreen.Hide();
                }

                if (mCacheScreen.ContainsKey(name))
                {
                    mCacheScreen[name].Show();
                }
                else
                {
                    // Screens and popups share mCacheScreen under the bare name, so a later popup
                    // with the same name reuses this instance instead of loading from mPopupPath.
                    BaseScreen screen = CreateScreen(name);
                    if (screen == null)
                    {
                        // mCurrentScreen is left unchanged when the prefab cannot be created.
                        return;
                    }

                    mCacheScreen.Add(name, screen);
                    screen.Show();
                }

                mCacheScreen[name].transform.SetAsLastSibling();
                mCurrentScreen = mCacheScreen[name];
            }

            /// <summary>
            /// 是否有弹窗正在显示
            /// </summary> 
            public bool HasPopups()
            {
                // True from the start of a popup's run until its close animation finishes.
                return mCurrentPopup != null;
            }

            /// <summary>
            /// 关闭弹窗
            /// </summary> 
            public void ClosePopup()
            {
                // A current popup is required. The callbacks read mCurrentPopup again as each
                // tween ends rather than capturing it.
                mCurrentPopup.transform.DOScale(mMaxScale, mHideTime).onComplete = () =>
                {
                    mCurrentPopup.transform.DOScale(Vector3.zero, mHideSecondTime).onComplete = () =>
                    {
                        mCurrentPopup.Hide();
                        mCurrentPopup = null;
                        
                        if (waitQueuePopup.Count > 0)
                        {
                            // Peek, not Dequeue: the started run removes the entry when it
                            // finishes.
                            StartCoroutine(DelayQueuePopup(waitQueuePopup.Peek()));
                        }
                    };
                };
            }

            public void ClosePopup(string name)
            {
                if (mCacheScreen.ContainsKey(name))
                {
                    var screen = mCacheScreen[name];
                    // The captured screen keeps the tweens on the named popup even if
                    // mCurrentPopup changes meanwhile.
                    screen.transform.DOScale(mMaxScale, mHideTime).onComplete = () =>
                    {
                        screen.transform.DOScale(Vector3.zero, mHideSecondTime).onComplete = () =>
                        {
                            screen.Hide();
                            // Only closing the current popup clears it and lets the next queued one show.
                            if (mCurrentPopup != screen)
                            {
                                return;
                            }
                            mCurrentPopup = null;

                            if (waitQueuePopup.Count > 0)
                            {
                                StartCoroutine(DelayQueuePopup(waitQueuePopup.Peek()));
                            }
                        };
                    };
                }
            }


            public void CloseScreen()
            {
                // Hides the current screen but keeps it as mCurrentScreen, so the next PushScreen
                // hides it again.
                mCurrentScreen.Hide();
            }

            public void CloseScreen(string name)
            {
                // Names not in the cache are ignored.
                if (mCacheScreen.ContainsKey(name))
                {
                    var screen = mCacheScreen[name];
                    screen.Hide();
                }
            }

            /// <summary>
            /// 创建界面
            /// </summary> 
            /// <param name="name">界面名。</param> 
            /// <param name="isPopup">如果为弹出窗口设为true。</param> 
            public BaseScreen CreateScreen(string name, bool isPopup = false)
            {
                if (isPopup)
                {
                    // Path and name are joined with no separator added, so mPopupPath and
                    // mScreenPath must end with one when the prefabs sit in a subfolder.
                    name = mPopupPath + name;
                }
                else
                {
                    name = mScreenPath + name;
                }

                var screenObj = Resources.Load(name, typeof(GameObject));
                if (screenObj == null)
                {
                    Debug.LogError("can not find screen :" + name);
                    return null;
                }

                GameObject obj = Instantiate(screenObj) as GameObject;
                // With false, the prefab keeps its local position, rotation and scale relative to
                // mUIParent instead of keeping its world placement.
                obj.transform.SetParent(mUIParent, false);
                obj.transform.localScale = Vector3.one;
                // The object is created inactive; both callers call Show right after.
                obj.SetActive(false);

                // Returns null when the prefab has no BaseScreen component, and both callers treat
                // that the same as a missing prefab.
                return obj.GetComponent<BaseScreen>();
            }

            void OnDestroy()
            {
                // Clears only the bookkeeping; this method does not destroy the cached screen
                // objects.
                waitQueuePopup.Clear();
                mShowedPopup.Clear();
                mCacheScreen.Clear();

                mCurrentPopup = null;
                mCurrentScreen = null;

                _instance = null;

                // Also calls the teardown of ScreenDataManager and GEventsManager, so destroying
                // this object ends their scene state too.
                ScreenDataManager.Instance.OnDestroy();
                GEventsManager.Instance.OnDestroyScene();
            }

            // 显示提示
            public void ShowTips(string msg)
            {
                // tipsObj must be assigned. As the last sibling, the tip draws above any screen or
                // popup.
                tipsObj.gameObject.SetActive(true);
                tipsObj.transform.SetAsLastSibling();

                tipsObj.Show(msg);
            }

            public void CloseTips()
            {
                // Unlike ShowTips, this call is a no-op when tipsObj is not assigned.
                if(tipsObj != null)
                {
                    tipsObj.gameObject.SetActive(false);
                }
            }


        }
    }
}
