// Stand-in for the Unity engine (UnityEngine.Rigidbody): a body the physics stand-in moves every fixed step. Its pose
// is its Transform's world pose, so a script that moves the transform moves the body; setting a velocity wakes it.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_Drag;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] float m_MaxAngularVelocity = 7f;
		[SerializeField] float m_SleepThreshold = 0.005f;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_CenterOfMassSet;
		[SerializeField] Vector3 m_CenterOfMass;

		[NonSerialized] internal Vector3 m_Velocity;
		[NonSerialized] internal Vector3 m_AngularVelocity;
		[NonSerialized] internal bool sleeping;
		[NonSerialized] internal double restTime;
		[NonSerialized] internal Vec restPosition;
		[NonSerialized] internal Rot restRotation;
		[NonSerialized] internal bool poseWritten;
		[NonSerialized] internal Vector3 writtenPosition;
		[NonSerialized] internal Quaternion writtenRotation;

		public Rigidbody()
		{
			PhysicsWorld.Register(this);
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set
			{
				m_Velocity = value;
				WakeUp();
			}
		}

		/// <summary>Radians per second in world space, held to maxAngularVelocity.</summary>
		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set
			{
				m_AngularVelocity = value;
				float max = Math.Max(0f, m_MaxAngularVelocity);
				if (value.sqrMagnitude > max * max)
					m_AngularVelocity = value.normalized * max;
				WakeUp();
			}
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set
			{
				if (m_IsKinematic && !value)
					WakeUp();
				m_IsKinematic = value;
			}
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = Math.Max(1e-7f, value); }
		}

		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = Math.Max(0f, value); }
		}

		public float angularDrag
		{
			get { return m_AngularDrag; }
			set { m_AngularDrag = Math.Max(0f, value); }
		}

		public float maxAngularVelocity
		{
			get { return m_MaxAngularVelocity; }
			set { m_MaxAngularVelocity = Math.Max(0f, value); }
		}

		/// <summary>Mass-normalised kinetic energy below which the body falls asleep once it has rested a moment.</summary>
		public float sleepThreshold
		{
			get { return m_SleepThreshold; }
			set { m_SleepThreshold = Math.Max(0f, value); }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		/// <summary>In the body's local space; by default the centre of its first collider.</summary>
		public Vector3 centerOfMass
		{
			get { return m_CenterOfMassSet ? m_CenterOfMass : PhysicsWorld.DefaultCenterOfMass(this).ToVector3(); }
			set
			{
				m_CenterOfMass = value;
				m_CenterOfMassSet = true;
			}
		}

		internal bool centerOfMassSet
		{
			get { return m_CenterOfMassSet; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set
			{
				transform.position = value;
				WakeUp();
			}
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set
			{
				transform.rotation = value;
				WakeUp();
			}
		}

		public bool IsSleeping()
		{
			return sleeping;
		}

		internal void WakeUp()
		{
			sleeping = false;
			restTime = 0;
		}
	}
}
