// Stand-in for Unity's UnityEngine.EventSystems: event data, handler interfaces, EventSystem and EventTrigger. Nothing reads real
// input: a pointer event reaches a component when something calls its handler method (EventTrigger's invoke its entries).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class BaseInput : UIBehaviour
	{
		public virtual Vector2 mousePosition { get { return Input.mousePosition; } }
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		BaseInput inputField;
		public BaseInput input { get { if (inputField == null) inputField = GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>(); return inputField; } }
	}

	public class StandaloneInputModule : BaseInputModule
	{
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
		public GameObject currentSelectedGameObject { get; private set; }
		/// <summary>
		/// This stub only stores the object, while Unity also sends deselect and select events to
		/// the old and new objects.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		protected virtual void OnEnable() { if (current == null) current = this; }
		/// <summary>
		/// With two systems enabled, disabling the current one leaves current null in this stub,
		/// while Unity makes another enabled system current.
		/// </summary>
		protected virtual void OnDisable() { if (current == this) current = null; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}

	public class PhysicsRaycaster : BaseRaycaster
	{
		public LayerMask eventMask = -1;
	}

	public class BaseEventData
	{
		readonly EventSystem system;
		public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
		public BaseInputModule currentInputModule { get { return system != null ? system.currentInputModule : null; } }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	/// <summary>
	/// This stub handles only click, begin-drag and drag, so entries for other EventTriggerTypes
	/// never fire; Unity's EventTrigger handles every type.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var e in triggers.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
	}
}
