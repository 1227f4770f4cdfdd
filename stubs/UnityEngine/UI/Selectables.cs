// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Toggle, ScrollRect, InputField): state and events, no drawing or input of their own.
// A click reaches them as in Unity through IPointerClickHandler.OnPointerClick; onClick/onValueChanged may also be invoked directly.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// The eventData is ignored, so any pointer button clicks this stub's Button, while Unity's
		/// Button reacts only to the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
		/// <summary>
		/// As with Button, any pointer button toggles here, while Unity's Toggle takes only the
		/// left one.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public RectTransform content;
		Vector2 pos;
		public Vector2 normalizedPosition { get { return pos; } set { if (pos == value) return; pos = value; onValueChanged.Invoke(pos); } }
		public float horizontalNormalizedPosition { get { return pos.x; } set { normalizedPosition = new Vector2(value, pos.y); } }
		public float verticalNormalizedPosition { get { return pos.y; } set { normalizedPosition = new Vector2(pos.x, value); } }
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		string value = "";
		public string text { get { return value; } set { string v = value ?? ""; if (v == this.value) return; this.value = v; onValueChanged.Invoke(v); } }
	}
}
