/*
 * Inspector-configured pop-in. On each enable the scale starts at zero, tweens to mMaxScale over
 * mShowTime, then to mNormalScale over mShowSecondTime.
 */
using DG.Tweening;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class TweenScale : MonoBehaviour
    {
        public float mShowTime;
        public float mShowSecondTime;
        public float mHideTime;
        public float mHideSecondTime;
        public Vector3 mNormalScale = Vector3.one;
        public Vector3 mMaxScale = Vector3.one;
        public Vector3 mMinScale = Vector3.one;
        
        void Start()
        {   
        }
        
        void Update()
        {    
        }
        
        private void OnEnable()
        {
            // Starting from zero replays the full grow every time the object is shown again.
            transform.localScale = Vector3.zero;
           
            transform.DOScale(mMaxScale, mShowTime).onComplete = delegate {
                transform.DOScale(mNormalScale, mShowSecondTime);
            };
        }
    }
}
