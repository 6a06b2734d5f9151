// Stand-in for the Unity engine (UnityEngine.EventSystems.ExecuteEvents): sends an event to the handlers of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(d as PointerEventData);

		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);

		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		public static EventFunction<IMoveHandler> moveHandler { get; } = (h, d) => h.OnMove(d as AxisEventData);

		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(d as PointerEventData);

		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(d as PointerEventData);

		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(d as PointerEventData);

		/// <summary>Runs the function on every component of the target that implements T and is active and enabled
		/// (collected first, then called); an exception in one handler is logged and the others still run.
		/// True when at least one handler was found.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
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

		/// <summary>Tries the root, then each parent in turn, until one handles the event; returns that GameObject.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			if (root == null)
				return null;
			for (Transform t = root.transform; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, eventData, callbackFunction))
					return t.gameObject;
			}
			return null;
		}

		static List<T> Handlers<T>(GameObject target)
		{
			List<T> handlers = new List<T>();
			if (target == null || !target.activeInHierarchy)
				return handlers;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T handler))
					continue;
				if (c is Behaviour b && !b.isActiveAndEnabled)
					continue;
				handlers.Add(handler);
			}
			return handlers;
		}
	}
}
