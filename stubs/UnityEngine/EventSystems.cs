// Stand-in for UnityEngine.EventSystems (UIBehaviour, EventTrigger, pointer events, ExecuteEvents dispatch).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}

	/// <summary>
	/// This is empty here. Unity's event system reads input through its modules and raycasts to
	/// pick targets, but nothing here calls the handlers unless code does.
	/// </summary>
	public class EventSystem : UIBehaviour { }

	public abstract class AbstractEventData { }

	public class BaseEventData : AbstractEventData
	{
		/// <summary>
		/// The event system passed in is dropped. Unity's BaseEventData keeps it for the event's
		/// input module and selected object.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public InputButton button { get; set; }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 scrollDelta { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}

	/// <summary>
	/// This handles nine event kinds. Unity's EventTrigger also takes drop, select, deselect, move,
	/// submit, cancel, update-selected and initialize-potential-drag, so entries for those kinds
	/// never run here.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] internal List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { return m_Delegates ?? (m_Delegates = new List<Entry>()); }
			set { m_Delegates = value; }
		}

		// The Unity 4.6 name the scripts use.
		public List<Entry> delegates
		{
			get { return triggers; }
			set { triggers = value; }
		}

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			for (int i = 0, imax = triggers.Count; i < imax; ++i)
			{
				Entry ent = triggers[i];
				if (ent.eventID == id && ent.callback != null)
				{
					ent.callback.Invoke(eventData);
				}
			}
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
		public virtual void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll, eventData); }
	}

	// How the event system hands a pointer event to the handlers of an object: only active, enabled ones;
	// an exception in a handler is logged and the others still run.
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);
		public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll((PointerEventData)d);

		private static List<T> GetEventList<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> list = new List<T>();
			if (go == null || !go.activeInHierarchy)
			{
				return list;
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is T handler && (!(c is Behaviour b) || b.enabled))
				{
					list.Add(handler);
				}
			}
			return list;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return GetEventList<T>(go).Count > 0;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = GetEventList<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		// Sends to the object or, failing a handler there, to the nearest parent that has one; returns who handled it.
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, eventData, callbackFunction))
				{
					return t.gameObject;
				}
			}
			return null;
		}

		// The object, or its nearest parent, that has a handler of T.
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
			{
				if (CanHandleEvent<T>(t.gameObject))
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
