/*
 * Fades the alpha of tk2d sprites on this object and its active descendants. SetFade records up to
 * 15 sprites, each with its starting alpha, in spriteList. FadeInOut(from, to, time, loop, ...)
 * stores a FadeParam and switches state to run, and Update then interpolates the alpha each frame
 * and applies it through OnUpdateFadeIn, which caps each sprite at its recorded alpha. OnDisable
 * and OnEnable toggle between run and stop, so a fade pauses while the object is disabled and
 * resumes afterwards. The single-value, Color and no-argument overloads set colours directly and
 * leave the animation state alone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RoadCar.Sprite
{
    public class Ef_FadeInOut : MonoBehaviour
    {
        /// <summary>
        /// The loop value decides what happens when a leg ends. -1 ping-pongs forever, 2 plays
        /// there and back once, and any other positive value stops after one leg. A value of 0 or
        /// below -1 never animates.
        /// </summary>
        private class FadeParam
        {
            public float from;
            public float to;
            public float time;
            public bool isDestroy;
            public int loop;
        }

        enum MState
        {
            none,
            run,
            stop
        }

        /// <summary>
        /// A value type, so any change must be written back into spriteList. The field a is the
        /// sprite's alpha when it was collected, and it acts as that sprite's upper bound.
        /// </summary>
        struct FadeInData
        {
            public float a;
            public tk2dBaseSprite sprite;
        }

        private MState state = MState.none;
        private FadeParam fadeParam;
        private float runtime;
        /// <summary>
        /// A shared white scratch colour whose alpha is overwritten before each assignment to an
        /// untinted sprite.
        /// </summary>
        private Color normlC = Color.white;
        private List<FadeInData> spriteList = new List<FadeInData>();

        private void OnEnable()
        {
            if (state == MState.stop)
            {
                state = MState.run;
            }
        }

        /// <summary>
        /// Collects sprites here only if an earlier FadeInOut call has not already done so.
        /// </summary>
        private void Start()
        {
            if (spriteList.Count <= 0)
            {
                SetFade();
            }
        }

        private void OnDisable()
        {
            if (state == MState.run)
            {
                state = MState.stop;
            }
        }

        private void Update()
        {
            if (state == MState.run)
            {
                if (fadeParam != null)
                {
                    if (fadeParam.loop == -1 || fadeParam.loop > 0)
                    {
                        if (runtime < fadeParam.time)
                        {
                            runtime += Time.deltaTime;
                            // Linear interpolation. For example, fading from 0 to 1 over 0.5 s
                            // with runtime 0.2 gives 0.4.
                            float value = runtime / fadeParam.time * (fadeParam.to - fadeParam.from) + fadeParam.from;
                            OnUpdateFadeIn(value);
                        }
                        else
                        {
                            // The frame after the duration elapses snaps to the exact end value
                            // and resets runtime for any next leg.
                            OnUpdateFadeIn(fadeParam.to);
                            runtime = 0;
                            // Swapping the endpoints makes the next leg run in reverse. Loop 2
                            // drops to 1, so after the return leg the else branch ends the fade.
                            if (fadeParam.loop == -1 || fadeParam.loop == 2)
                            {
                                if (fadeParam.loop == 2)
                                {
                                    fadeParam.loop = 1;
                                }
                                float tmp = fadeParam.from;
                                fadeParam.from = fadeParam.to;
                                fadeParam.to = tmp;
                            }
                            else
                            {
                                // isDestroy only deactivates the GameObject. OnDisable then leaves
                                // state as none because it is no longer run.
                                state = MState.none;
                                if (fadeParam.isDestroy)
                                {
                                    gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SetFade()
        {
            spriteList.Clear();
            tk2dBaseSprite sprite = transform.GetComponent<tk2dBaseSprite>();
            if (sprite != null)
            {
                FadeInData fadeInData = new FadeInData();
                fadeInData.a = sprite.color.a;
                fadeInData.sprite = sprite;
                spriteList.Add(fadeInData);
            }
            SetFade(transform);
        }

        /// <summary>
        /// Loop 2 fades from, to, then back to from, and deactivates the object at the end.
        /// </summary>
        public void FadeInAutoOut(float from, float to, float time)
        {
            FadeInOut(from, to, time, 2, true);
        }

        public void FadeInOut(float from, float to, float time, int loop)
        {
            FadeInOut(from, to, time, loop, false);
        }

        public void FadeInOut(float from, float to, float time, bool isAutoDestroy = true)
        {
            FadeInOut(from, to, time, 1, isAutoDestroy);
        }

        /// <summary>
        /// Reuses one FadeParam and restarts the clock. isRefresh re-collects sprites in case the
        /// hierarchy changed. The start value is applied at once so the first frame already shows
        /// it. State becomes run even while disabled, and Update resumes when the object is
        /// enabled.
        /// </summary>
        public void FadeInOut(float from, float to, float time, int loop, bool isAutoDestroy, bool isRefresh = false)
        {
            if (fadeParam == null)
            {
                fadeParam = new FadeParam();
            }
            fadeParam.from = from;
            fadeParam.to = to;
            fadeParam.time = time;
            fadeParam.isDestroy = isAutoDestroy;
            fadeParam.loop = loop;
            runtime = 0;
            if (isRefresh)
            {
                SetFade();
            }
            else if (spriteList.Count <= 0)
            {
                SetFade();
            }
            OnUpdateFadeIn(from);
            state = MState.run;
        }

        /// <summary>
        /// Forces every collected sprite to white at the given alpha, ignoring the recorded caps. A
        /// running fade overwrites this on the next frame.
        /// </summary>
        public void FadeInOut(float value)
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                FadeInData child = spriteList[i];
                tk2dBaseSprite sp = child.sprite;
                if (sp != null)
                {
                    normlC.a = value;
                    sp.color = normlC;
                }
            }
        }

        /// <summary>
        /// Sets the colour and stores c.a as that sprite's new alpha cap.
        /// </summary>
        public void FadeInOut(Color c)
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                FadeInData child = spriteList[i];
                tk2dBaseSprite sp = child.sprite;
                if (sp != null)
                {
                    sp.color = c;
                    child.a = c.a;
                    spriteList[i] = child;
                }
            }
        }

        /// <summary>
        /// Restores each sprite to white at its recorded alpha.
        /// </summary>
        public void FadeInOut()
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                FadeInData child = spriteList[i];
                tk2dBaseSprite sp = child.sprite;
                if (sp != null)
                {
                    normlC.a = child.a;
                    sp.color = normlC;
                }
            }
        }

        /// <summary>
        /// Sprites whose own GameObject is inactive are skipped.
        /// </summary>
        private void OnUpdateFadeIn(float value)
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                FadeInData child = spriteList[i];
                tk2dBaseSprite sp = child.sprite;
                if (sp != null)
                {
                    if (sp.gameObject.activeSelf)
                    {
                        // Each sprite is clamped to its own original alpha.
                        float alpha = value;
                        if (child.a <= alpha)
                        {
                            alpha = child.a;
                        }
                        // Untinted sprites use the white scratch colour, and tinted ones keep
                        // their RGB. With a recorded alpha of 0.8, a value of 1 is written as 0.8.
                        if (isNormalColor(sp))
                        {
                            normlC.a = alpha;
                            sp.color = normlC;
                        }
                        else
                        {
                            sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, alpha);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses exact float equality on RGB only, so any tint at all counts as not white.
        /// </summary>
        private bool isNormalColor(tk2dBaseSprite main)
        {
            if (normlC.r == main.color.r &&
                normlC.g == main.color.g &&
                normlC.b == main.color.b)
            {
                return true;
            }
            return false;
        }

        private void SetFade(Transform tr)
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                // The cap counts the root sprite too, so at most 15 sprites are collected overall.
                if (spriteList.Count < 15)
                {
                    Transform child = tr.GetChild(i);
                    // An inactive child's whole subtree is skipped.
                    if (child.gameObject.activeSelf)
                    {
                        tk2dBaseSprite sprite = child.GetComponent<tk2dBaseSprite>();
                        if (sprite != null)
                        {
                            FadeInData fadeInData = new FadeInData();
                            fadeInData.a = sprite.color.a;
                            fadeInData.sprite = sprite;
                            spriteList.Add(fadeInData);
                        }
                        SetFade(child);
                    }
                }
            }
        }
    }
}
