// Stand-in for the Unity engine (UnityEngine.Input): touches, mouse, buttons, axes and the gyro, fed by the host and
// the tests (Simulate* members). A simulated touch also drives mouse button 0, as on a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public float updateInterval { get; set; }
		public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
		public Vector3 userAcceleration { get; set; }
	}

	public static class Input
	{
		static readonly Queue<(TouchPhase phase, Vector2 position)> touchQueue = new Queue<(TouchPhase, Vector2)>();
		static readonly Queue<string> buttonQueue = new Queue<string>();
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly HashSet<string> up = new HashSet<string>();
		static readonly HashSet<string> releaseNext = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch? current;
		static float lastTouchTime;
		static bool reset;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Gyroscope gyro { get; } = new Gyroscope();
		public static Vector3 mousePosition { get; private set; }

		public static int touchCount
		{
			// There is never more than one touch, whatever multiTouchEnabled holds.
			get { return current.HasValue ? 1 : 0; }
		}

		public static Touch GetTouch(int index)
		{
			// The index is ignored, so any index returns the current touch, and with no touch
			// current.Value throws InvalidOperationException, whereas Unity throws
			// ArgumentException for an index out of range.
			return current.Value;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && current.HasValue && current.Value.phase != TouchPhase.Ended && current.Value.phase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && current.HasValue && current.Value.phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && current.HasValue && current.Value.phase == TouchPhase.Ended;
		}

		public static bool GetButton(string buttonName)
		{
			return !reset && held.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return !reset && down.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !reset && up.Contains(buttonName);
		}

		public static float GetAxisRaw(string axisName)
		{
			// An unknown axis gives 0 here, and an unknown button gives false, whereas Unity
			// throws ArgumentException for an axis or button that is not set up in the Input
			// Manager.
			return !reset && axes.TryGetValue(axisName, out float v) ? v : 0f;
		}

		public static void ResetInputAxes()
		{
			reset = true;
		}

		// Stand-in feed

		/// <summary>Queues a touch event; each is seen on a frame of its own.</summary>
		public static void SimulateTouch(TouchPhase phase, Vector2 position)
		{
			touchQueue.Enqueue((phase, position));
		}

		/// <summary>Queues a press of an input button: down on the next frame, up on the frame after.</summary>
		public static void SimulateButton(string buttonName)
		{
			buttonQueue.Enqueue(buttonName);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		internal static void BeginFrame()
		{
			reset = false;
			foreach (string name in releaseNext)
			{
				held.Remove(name);
				up.Add(name);
			}
			releaseNext.Clear();
			if (buttonQueue.Count > 0)
			{
				string name = buttonQueue.Dequeue();
				held.Add(name);
				down.Add(name);
				releaseNext.Add(name);
			}

			if (touchQueue.Count > 0)
			{
				var (phase, position) = touchQueue.Dequeue();
				current = new Touch
				{
					position = position,
					deltaTime = Time.unscaledTime - lastTouchTime,
					phase = phase
				};
				lastTouchTime = Time.unscaledTime;
				mousePosition = position;
			}
			else if (current.HasValue)
			{
				TouchPhase last = current.Value.phase;
				if (last == TouchPhase.Ended || last == TouchPhase.Canceled)
					current = null;
				else
					current = new Touch { position = current.Value.position, deltaTime = Time.unscaledDeltaTime, phase = TouchPhase.Stationary };
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			touchQueue.Clear();
			buttonQueue.Clear();
			held.Clear();
			down.Clear();
			up.Clear();
			releaseNext.Clear();
			axes.Clear();
			current = null;
			reset = false;
		}
	}
}
