/*
 * Shows one short message on a text and background, then fades both out. Show ignores new messages
 * while one is on screen. Otherwise it sets the configured colours and text and starts ShowTime,
 * which calls CloseTips after one second. When the background fade ends, isShowing is cleared and
 * ScreenManager closes the tips.
 */
using DG.Tweening;
using SCREEN.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class Tips : MonoBehaviour
    {
        public Text tips;

        private bool isShowing;
        public Color textColor;
        public Color bgColor;

        public Image bg;

        Tween textTween;
        Tween bgTween;

        public Queue<string> tipsQueue = new Queue<string>();

        void Start()
        {

        }

        void Update()
        {
            
        }

        private void OnEnable()
        {

        }

        public void Show(string msg)
        {
            if (isShowing)
            {
                return;
            }
            isShowing = true;

            if (isShowing)
            {
                // Leftover fades are killed so they cannot keep changing the colours that are
                // reset below.
                if (textTween != null)
                {
                    textTween.Kill();
                }
                if (bgTween != null)
                {
                    bgTween.Kill();
                }
            }

            // The reset is needed because the previous CloseTips left both alphas at zero.
            tips.color = textColor;
            bg.color = bgColor;
            tips.text = msg;


            StartCoroutine("ShowTime");
        }
      
        IEnumerator ShowTime()
        {
            yield return new WaitForSeconds(1f);
            CloseTips();
        }

        void CloseTips()
        {
            Color textEndColor = tips.color;
            // Each fade lasts one second and keeps the RGB values, lowering only alpha to zero.
            textTween = tips.DOColor(new Color(textEndColor.r, textEndColor.g, textEndColor.b, 0), 1);
            textTween.onComplete = delegate {  };

            Color bgEndColor = bg.color;
            bgTween = bg.DOColor(new Color(bgEndColor.r, bgEndColor.g, bgEndColor.b, 0), 1);
            // Only the background fade's completion frees isShowing, so the next Show is accepted
            // about two seconds after the previous one.
            bgTween.onComplete = delegate
            {
                isShowing = false;
                ScreenManager.Instance.CloseTips();
            };

            
        }
    }
}
