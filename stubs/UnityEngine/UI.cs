// Stands in for UnityEngine.UI: graphics that keep what the code sets, Button, Slider, InputField, a dragged ScrollRect, a HorizontalLayoutGroup, and UnityEngine.CanvasGroup.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		Sprite m_OverrideSprite;
		float m_FillAmount = 1;
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		// There is no layout here, so a rect's size is nothing the code reads.
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Button : UIBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive()) onClick.Invoke();
		}
	}

	public class Slider : UIBehaviour
	{
		float m_Value;

		public virtual float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}

	public class InputField : UIBehaviour
	{
		public string text { get; set; } = "";
	}

	/// <summary>Lays its active children out from left to right, spacing apart, each frame.</summary>
	public class HorizontalLayoutGroup : UIBehaviour
	{
		public float spacing;

		void LateUpdate()
		{
			int i = 0;
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) child.localPosition = new Vector3(i++ * spacing, 0, 0);
		}
	}

	/// <summary>Drags its content with the pointer (along the allowed axes); no inertia or elasticity.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool vertical = true;
		protected Vector2 m_ContentStartPosition;
		Vector2 m_PointerStartPosition;

		// There is no inertia here, so nothing keeps moving after a drag.
		public virtual void StopMovement() { }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!IsActive() || content == null) return;
			m_PointerStartPosition = eventData.position;
			m_ContentStartPosition = content.anchoredPosition;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!IsActive() || content == null) return;
			Vector2 move = eventData.position - m_PointerStartPosition, pos = m_ContentStartPosition;
			pos.x += move.x;
			if (vertical) pos.y += move.y;
			content.anchoredPosition = pos;
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
