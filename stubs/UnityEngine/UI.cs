// Stands in for UnityEngine.UI: graphics that keep what the code sets, Button, Slider, InputField, a dragged ScrollRect, and UnityEngine.CanvasGroup.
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
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		Sprite m_OverrideSprite;
		float m_FillAmount = 1;
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		/// <summary>Sizes the rect to the shown sprite's pixel size.</summary>
		public void SetNativeSize()
		{
			Sprite s = overrideSprite;
			if (s != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) onClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1;
		float m_Value;

		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	/// <summary>Drags its content with the pointer (along the allowed axes); no inertia or elasticity.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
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
			if (horizontal) pos.x += move.x;
			if (vertical) pos.y += move.y;
			content.anchoredPosition = pos;
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
