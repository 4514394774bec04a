/*
 * Snaps a horizontal car carousel by one item per swipe. Awake jumps the content to the player's
 * current car. OnEndDrag compares the content with where the drag began to get a direction, and
 * ShowAfter moves the 1-based centerIndex by one within 1..content.childCount and tweens to it.
 * Item i sits at content x = -300*i - 75, so index 2 lands at -675. After every drag the resulting
 * centerIndex is sent on the UI channel, even when an edge blocked the move.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class BallScreenScrollRect : ScrollRect
    {
        //滑动到的中心位置的index
        public int centerIndex;

        protected override void Awake()
        {
            base.Awake();
            // The enum value of the current car is used directly as the 1-based carousel index.
            centerIndex = (int) PlayerInfoManager.Instance.playerInfo.currentCar;
            DOTween.To(() => content.anchoredPosition, x => content.anchoredPosition = x, new Vector2(-centerIndex * 300 - 75, content.anchoredPosition.y), 0.05f);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            // Stops ScrollRect inertia so the snap tween is the only thing moving the content.
            StopMovement();

            var contentPos = content.anchoredPosition;
            // m_ContentStartPosition is ScrollRect's content position captured when the drag
            // began; only the sign of the x difference matters, and offset carries that sign.
            var contentMove = contentPos - m_ContentStartPosition;
            float offset = 0;
            if (contentMove.x > 0)
            {
                offset = Screen.width;
            }
            else if(contentMove.x < 0)
            {
                offset = -Screen.width;
            }
            
            StartCoroutine(ShowAfter(offset));
        }

        IEnumerator ShowAfter(float targetPosX)
        {
            {
                // Dragging right (positive) on the first item, or left on the last item, leaves
                // the index unchanged.
                if (centerIndex == 1 && targetPosX > 0)
                {
                    //滑不动了
                }
                else if (centerIndex == content.childCount && targetPosX < 0)
                {
                    //滑不动了
                }
                else
                {
                    // A zero-distance drag keeps the index and snaps back to the centred car.
                    if (targetPosX > 0)
                    {
                        //向左滑（屏幕）
                        centerIndex -= 1; ;
                    }
                    else if (targetPosX < 0)
                    {
                        //向右滑(屏幕)
                        centerIndex += 1; ;
                    }
                    DOTween.To(() => content.anchoredPosition, x => content.anchoredPosition = x, new Vector2(-centerIndex * 300 - 75, content.anchoredPosition.y), 0.05f);
                }
            }

            G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnChangeCenterCarEventName, centerIndex);
            yield return new WaitForSeconds(1f);
        }
    }
}
