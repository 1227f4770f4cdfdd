using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace EntityRenderSystem.Input
{
	public class InputInfo<T>
	{
		public Action<T, BaseEventData> Click;
		public Action<T, BaseEventData> BeginDrag;
		public Action<T, BaseEventData> Drag;
		public Action<T, BaseEventData> OverEnter;
		public Action<T, BaseEventData> OverExit;

		private readonly T owner;
		private readonly EventTrigger trigger;
		private readonly List<EventTrigger.Entry> entries = new List<EventTrigger.Entry>();

		/// <summary>
		/// Adds an entry to the trigger for click, begin drag, drag, pointer enter and exit; each calls the handler
		/// set here at that moment.
		/// </summary>
		public InputInfo(T owner, EventTrigger trigger)
		{
			this.owner = owner;
			this.trigger = trigger;
			Hook(EventTriggerType.PointerClick, data => Click?.Invoke(this.owner, data));
			Hook(EventTriggerType.BeginDrag, data => BeginDrag?.Invoke(this.owner, data));
			Hook(EventTriggerType.Drag, data => Drag?.Invoke(this.owner, data));
			Hook(EventTriggerType.PointerEnter, data => OverEnter?.Invoke(this.owner, data));
			Hook(EventTriggerType.PointerExit, data => OverExit?.Invoke(this.owner, data));
		}

		/// <summary>
		/// Takes the entries off the trigger and drops the handlers.
		/// </summary>
		public void Destroy()
		{
			entries.ForEach(x => trigger.triggers.Remove(x));
			entries.Clear();
			Click = BeginDrag = Drag = OverEnter = OverExit = null;
		}

		private void Hook(EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> call)
		{
			var entry = new EventTrigger.Entry { eventID = type };
			entry.callback.AddListener(call);
			trigger.triggers.Add(entry);
			entries.Add(entry);
		}
	}
}
