// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Toggle, Slider, ScrollRect, InputField): state and events, no drawing or input of their own.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	// A click (Press) invokes onClick when the button is active and interactable, as a pointer click does in Unity.
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool on;
		public bool isOn { get { return on; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
		void Set(bool value, bool notify)
		{
			if (on == value) return;
			on = value;
			if (on && group != null)
				foreach (var t in group.transform.GetComponentsInChildren<Toggle>())
					if (t != this && t.group == group && t.on) t.isOn = false;
			if (notify) onValueChanged.Invoke(on);
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable && !(on && group != null && !group.allowSwitchOff)) isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1f;
		public bool wholeNumbers;
		float val;
		public float value
		{
			get { return val; }
			set { float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == val) return; val = v; onValueChanged.Invoke(v); }
		}
		public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, val); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public Vector2 velocity;
		Vector2 pos;
		public Vector2 normalizedPosition { get { return pos; } set { if (pos == value) return; pos = value; onValueChanged.Invoke(pos); } }
		public float horizontalNormalizedPosition { get { return pos.x; } set { normalizedPosition = new Vector2(value, pos.y); } }
		public float verticalNormalizedPosition { get { return pos.y; } set { normalizedPosition = new Vector2(pos.x, value); } }
		public void StopMovement() { velocity = Vector2.zero; }
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public int characterLimit;
		public Text textComponent;
		public Graphic placeholder;
		string value = "";
		public string text
		{
			get { return value; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == this.value) return;
				this.value = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
