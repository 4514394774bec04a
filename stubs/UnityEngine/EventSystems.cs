// Stands in for UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData, UIBehaviour and the EventSystem's drag.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position, delta, pressPosition;
		public GameObject pointerEnter, pointerDrag;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		public bool dragging;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		/// <summary>
		/// A finger pressed on <paramref name="from"/>, moved onto <paramref name="to"/> and lifted there: begin-drag and drag
		/// go to the first object up from <paramref name="from"/> that handles dragging, then drop to the first object up
		/// from <paramref name="to"/> that handles it, then end-drag. Positions are the objects' positions (screen space UI).
		/// </summary>
		public static void Drag(GameObject from, GameObject to)
		{
			Vector2 start = from.transform.position, end = to.transform.position;
			PointerEventData data = new PointerEventData(current) { position = start, pressPosition = start, pointerEnter = from };
			data.pointerPressRaycast = data.pointerCurrentRaycast = new RaycastResult { gameObject = from };
			data.pointerDrag = Handler<IDragHandler>(from);
			if (data.pointerDrag != null)
			{
				data.dragging = true;
				Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
			}
			data.delta = end - start;
			data.position = end;
			data.pointerEnter = to;
			data.pointerCurrentRaycast = new RaycastResult { gameObject = to };
			if (data.pointerDrag != null) Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
			data.delta = Vector2.zero;
			GameObject drop = Handler<IDropHandler>(to);
			if (drop != null) Execute<IDropHandler>(drop, h => h.OnDrop(data));
			if (data.pointerDrag != null)
			{
				Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
				data.dragging = false;
			}
		}

		static GameObject Handler<T>(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (Component c in t.GetComponents<Component>())
					if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
			return null;
		}

		static void Execute<T>(GameObject go, System.Action<T> call)
		{
			foreach (Component c in go.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) call(h);
		}
	}
}
