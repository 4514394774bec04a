using G_Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Drags the car of the PackingSquare this object sits under. Dropped on a same-level car it
    /// merges (the target's UpdateCars, this slot empties on the success event); on an empty slot
    /// the car moves there; on another car the two swap; on the garbage box it is sold for its
    /// price. While dragging, same-level slots glow and the garbage box pulses.
    /// </summary>
    public class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private PackingSquare square;
        private CanvasGroup canvasGroup;
        private Vector3 startPos;
        private bool dragging;

        void Awake()
        {
            square = GetComponentInParent<PackingSquare>();
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        void Start()
        {
            GEventsManager.Instance.UpgrateParkingCarSuccessEvent.OnCallBackEventParamList += OnUpgradeSuccess;
        }

        void OnDestroy()
        {
            GEventsManager.Instance.UpgrateParkingCarSuccessEvent.OnCallBackEventParamList -= OnUpgradeSuccess;
        }

        /// <summary>
        /// paramList[0] is the slot the merged car came from; that slot is now empty.
        /// </summary>
        private void OnUpgradeSuccess(object[] paramList)
        {
            if ((int)paramList[0] == square.Index)
            {
                square.Reset();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // An empty slot, or one still opening a box or holding a mystery box, has nothing to drag.
            if (square.Level == 0 || !square.canChange)
            {
                return;
            }
            dragging = true;
            startPos = transform.localPosition;
            // The dragged car must not hide the slot under the pointer from the drop raycast.
            canvasGroup.blocksRaycasts = false;
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnDragSameLevelEventName, square.Level);
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnGarbageEventName);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (dragging)
            {
                transform.position = eventData.position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!dragging)
            {
                return;
            }
            dragging = false;
            transform.localPosition = startPos;
            canvasGroup.blocksRaycasts = true;
            int level = square.Level;
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnStopDragSameLevelEventName, level);

            GameObject drop = eventData.pointerCurrentRaycast.gameObject;
            GameObject garbageBox = GetComponentInParent<FrontScreen>().garbageBox;
            if (drop != null && drop.transform.IsChildOf(garbageBox.transform))
            {
                PlayerInfoManager.Instance.AddCoins(Cars.CarsModelData[(CarType)level].price);
                square.Reset();
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnStopGarbageEventName, level);
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnCoinsEventName);
                return;
            }
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnStopGarbageEventName, 0);

            PackingSquare target = drop != null ? drop.GetComponentInParent<PackingSquare>() : null;
            if (target == null || target == square || !target.canChange)
            {
                return;
            }
            if (target.Level == level && level < Cars.CarsModelData.Count)
            {
                target.UpdateCars(square.Index);
            }
            else if (target.Level == 0)
            {
                ScreenDataManager.Instance.ChangeParkList(target.Index, (CarType)level);
                target.ChangeCar(level);
                square.Reset();
            }
            else
            {
                int other = target.Level;
                ScreenDataManager.Instance.ChangeParkList(target.Index, (CarType)level);
                target.ChangeCar(level);
                ScreenDataManager.Instance.ChangeParkList(square.Index, (CarType)other);
                square.ChangeCar(other);
            }
        }
    }
}
