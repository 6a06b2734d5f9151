// Stand-in for the Unity engine (UnityEngine.Collision, ContactPoint): what OnCollisionEnter/Exit receive. Each side
// gets its own view: relativeVelocity is the other body's velocity at the contact minus its own, and each normal
// points from the other collider into this one.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		static readonly ContactPoint[] none = new ContactPoint[0];

		/// <summary>The other object: its Rigidbody's GameObject, or its collider's when it has no body.</summary>
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = none;
	}
}
