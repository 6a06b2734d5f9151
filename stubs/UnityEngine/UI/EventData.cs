// Stand-in for the Unity engine (UnityEngine.EventSystems event data): plain data passed to the handlers.
namespace UnityEngine.EventSystems
{
	public enum MoveDirection
	{
		Left = 0,
		Up = 1,
		Right = 2,
		Down = 3,
		None = 4
	}

	/// <summary>
	/// Unlike Unity's, this has no used flag or Use() method.
	/// </summary>
	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }

		public Vector2 delta { get; set; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 moveVector { get; set; }

		public MoveDirection moveDir { get; set; }
	}
}
