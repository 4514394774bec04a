/*
 * Pops a popup in on every enable. Scale goes from zero to 1.05 in 0.15 seconds, then back to 1 in
 * another 0.15 seconds. Any child ScrollRect is switched off for that animation, turned back on
 * when it ends, and switched off again on disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class TweenPopupScale : MonoBehaviour
    {
        float mShowTime = 0.15f;
        float mShowSecondTime = 0.15f;
        float mHideTime  =0.15f;
        float mHideSecondTime = 0.15f;
        Vector3 mNormalScale = Vector3.one;
        Vector3 mMaxScale = Vector3.one * 1.05f;
        Vector3 mMinScale = Vector3.one;
        
        void Start()
        {
            
        }
        void Update()
        {
            
        }
        
        private void OnEnable()
        {
            ScrollRect rect = GetComponentInChildren<ScrollRect>();
            if (rect != null)
            {
                // The scroll view stays off for the whole 0.3 seconds of both tweens.
                rect.enabled = false; 
            }
            transform.localScale = Vector3.zero;
            transform.DOScale(mMaxScale, mShowTime).onComplete = delegate {
                // The second tween starts only after the first completes, so the overshoot to 1.05
                // is always followed by settling to 1.
                transform.DOScale(mNormalScale, mShowSecondTime).onComplete = delegate {
                    if (rect != null)
                    {
                        rect.enabled = true;
                    }
                }; ;
            };
        }

        private void OnDisable()
        {
            ScrollRect rect = GetComponentInChildren<ScrollRect>();
            if (rect != null)
            {
                rect.enabled = false;
            }
        }
    }
}
