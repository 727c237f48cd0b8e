// Stand-ins for UnityEngine.UI selectables: Selectable, Button (Press() stands for a click), Toggle, Slider,
// Scrollbar (OnPointerDown/OnDrag move it to the pointer along the horizontal axis).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
		Graphic m_TargetGraphic;

		public bool interactable = true;

		/// <summary>The graphic tinted by the states; like the editor's default, the object's own Graphic.</summary>
		public Graphic targetGraphic {
			get {
				if (m_TargetGraphic == null)
					m_TargetGraphic = GetComponent<Graphic>();
				return m_TargetGraphic;
			}
		}

		public Image image {
			get { return targetGraphic as Image; }
		}

		public virtual bool IsInteractable() { return interactable; }

		protected bool IsActive() { return isActiveAndEnabled; }

		/// <summary>Nothing here keeps a selection.</summary>
		public virtual void Select() { }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			if (IsInteractable())
				Select();
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>Host: a click; invokes onClick when the button is active, enabled and interactable.</summary>
		public void Press()
		{
			if (IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;

		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>A change raises onValueChanged.</summary>
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	public class Slider : Selectable
	{
		float m_Value;

		public float minValue;
		public float maxValue = 1f;

		public float value {
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class Scrollbar : Selectable
	{
		float m_Value;
		int m_NumberOfSteps;

		public float size = 0.2f;

		public class ScrollEvent : UnityEvent<float> { }

		public ScrollEvent onValueChanged = new ScrollEvent();

		/// <summary>0..1, rounded to the steps when numberOfSteps is above 1; a change raises onValueChanged.</summary>
		public float value {
			get { return m_NumberOfSteps > 1 ? Mathf.Round(m_Value * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1) : m_Value; }
			set {
				float old = this.value;
				m_Value = Mathf.Clamp01(value);
				if (this.value != old)
					onValueChanged.Invoke(this.value);
			}
		}

		public int numberOfSteps {
			get { return m_NumberOfSteps; }
			set { m_NumberOfSteps = value; }
		}

		/// <summary>Puts the handle centre under the pointer: eventData.position is in screen pixels, which is the
		/// world space of a screen-space canvas.</summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
				return;
			var rect = transform as RectTransform;
			if (rect == null)
				rect = GetComponent<RectTransform>();
			if (rect == null)
				return;
			float width = rect.rect.width * rect.lossyScale.x;
			float remaining = width * (1 - size);
			if (remaining <= 0)
				return;
			float left = rect.position.x + rect.rect.xMin * rect.lossyScale.x;
			value = (eventData.position.x - left - width * size * 0.5f) / remaining;
		}
	}
}
