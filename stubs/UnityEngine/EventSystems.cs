// Stands in for UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData, UIBehaviour and the EventSystem's drag.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class PointerEventData
	{
		public Vector2 position;
		public RaycastResult pointerCurrentRaycast;
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>
		/// A finger pressed on <paramref name="from"/>, moved onto <paramref name="to"/> and lifted there: begin-drag, drag
		/// and end-drag go to the first object up from <paramref name="from"/> that handles dragging.
		/// Positions are the objects' positions (screen space UI).
		/// </summary>
		public static void Drag(GameObject from, GameObject to)
		{
			PointerEventData data = new PointerEventData { position = from.transform.position };
			data.pointerCurrentRaycast = new RaycastResult { gameObject = from };
			GameObject drag = Handler<IDragHandler>(from);
			if (drag == null) return;
			Execute<IBeginDragHandler>(drag, h => h.OnBeginDrag(data));
			data.position = to.transform.position;
			data.pointerCurrentRaycast = new RaycastResult { gameObject = to };
			Execute<IDragHandler>(drag, h => h.OnDrag(data));
			Execute<IEndDragHandler>(drag, h => h.OnEndDrag(data));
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
