// Stand-in for the game engine's UnityEngine.EventSystems: the pointer and drag handler
// interfaces, the event data they receive, EventTrigger with its entries, and the EventSystem.
// The host calls the handlers when the user taps or drags an element.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface IDropHandler
	{
		void OnDrop(PointerEventData eventData);
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		// Screen position of the pointer, and its move since the last event.
		public Vector2 position;
		public Vector2 delta;
	}

	// The scene's event system; the last one enabled is the current one.
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void OnEnable() { current = this; }

		// The host sends mouse messages only to objects that no UI element covers.
		public bool IsPointerOverGameObject() { return false; }
	}

	public enum EventTriggerType
	{
		PointerDown,
		PointerClick
	}

	// Runs the callbacks of its entries when the pointer event of the entry reaches the object.
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }

		public void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }

		void Run(EventTriggerType type, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == type) entry.callback.Invoke(eventData);
		}
	}
}
