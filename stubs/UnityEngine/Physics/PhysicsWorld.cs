// Stand-in for the Unity engine (physics internals): the simulation, run on Engine.FixedStep. Each fixed step is cut
// into substeps of at most 2.5 ms, short enough that a 9 m/s ball cannot pass through a pin. A substep applies gravity
// and drag, finds contacts, answers them with sequential impulses at the contact points (restitution, Coulomb friction
// from the combined materials, a little rolling resistance), pushes overlapping bodies apart with a separate push that
// adds no energy, then moves and turns the bodies about their centres of mass. Bodies at rest fall asleep; a moving
// body that touches a sleeping one wakes it. OnCollisionEnter/Exit go out at the end of the fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	internal static class ShapeKind
	{
		public const int Sphere = 0;
		public const int Capsule = 1;
		public const int Box = 2;
	}

	internal sealed class Body
	{
		public static readonly Body Static = new Body();

		public Rigidbody rb;
		public bool dynamic;
		public bool moved;
		public bool teleported;
		public double mass;
		public double invMass;
		public Vec invInertia;
		public Vec com;
		public Vec x;
		public Rot q = Rot.Identity;
		public Vec v;
		public Vec w;
		public Vec pushV;
		public Vec pushW;

		public Vec InvInertiaTimes(Vec t)
		{
			if (!dynamic)
				return Vec.Zero;
			return q.Rotate(Vec.Scale(invInertia, q.InverseRotate(t)));
		}

		public Vec VelocityAt(Vec p)
		{
			return v + Vec.Cross(w, p - x);
		}

		/// <summary>Kinetic energy per unit mass, as Unity's sleepThreshold measures it.</summary>
		public double Energy()
		{
			Vec lw = q.InverseRotate(w);
			double rot = 0;
			for (int i = 0; i < 3; i++)
			{
				if (invInertia[i] > 0)
					rot += lw[i] * lw[i] / invInertia[i];
			}
			return 0.5 * v.LengthSq + 0.5 * rot / mass;
		}

		public void Wake()
		{
			if (rb == null || rb.isKinematic || dynamic)
				return;
			rb.WakeUp();
			dynamic = true;
		}
	}

	internal sealed class Shape
	{
		public Collider collider;
		public Body body;
		public int kind;
		public double radius;
		public double halfSegment;
		public int axisIndex;
		public Vec half;
		public Vec localPos;
		public Rot localRot;
		public double friction;
		public double staticFriction;
		public double bounciness;
		public PhysicMaterialCombine frictionCombine;
		public PhysicMaterialCombine bounceCombine;

		public Vec pos;
		public Rot rot;
		public Vec axis;
		public Vec p0;
		public Vec p1;
		public Vec min;
		public Vec max;

		public void UpdatePose()
		{
			if (body != Body.Static)
			{
				pos = body.x + body.q.Rotate(localPos);
				rot = body.q * localRot;
			}
			if (kind == ShapeKind.Sphere)
			{
				Vec r = new Vec(radius, radius, radius);
				min = pos - r;
				max = pos + r;
			}
			else if (kind == ShapeKind.Capsule)
			{
				axis = rot.Rotate(Vec.Axis(axisIndex));
				p0 = pos - axis * halfSegment;
				p1 = pos + axis * halfSegment;
				double e = radius * 1.3;
				Vec r = new Vec(e, e, e);
				min = Vec.Min(p0, p1) - r;
				max = Vec.Max(p0, p1) + r;
			}
			else
			{
				Vec extent = Vec.Zero;
				for (int i = 0; i < 3; i++)
				{
					Vec a = rot.Rotate(Vec.Axis(i)) * half[i];
					extent = extent + new Vec(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
				}
				min = pos - extent;
				max = pos + extent;
			}
		}
	}

	internal sealed class Contact
	{
		public Shape sa;
		public Shape sb;
		public Body a;
		public Body b;
		public bool aMoves;
		public bool bMoves;
		public Vec p;
		public Vec n;
		public double depth;
		public Vec ra;
		public Vec rb;
		public Vec t1;
		public Vec t2;
		public Vec vrel0;
		public double massN;
		public double massT1;
		public double massT2;
		public double target;
		public double push;
		public double lambdaPush;
		public double mu;
		public double lambdaN;
		public double lambdaT1;
		public double lambdaT2;
		public Vec rollAxis;
		public double massRoll;
		public double rollRadius;
		public double lambdaRoll;
	}

	internal sealed class TouchingPair
	{
		public Collider first;
		public Collider second;
		public int substep = -1;
		public Vec relativeVelocity;
		public readonly List<(Vec point, Vec normal)> points = new List<(Vec, Vec)>();
	}

	internal static class PhysicsWorld
	{
		/// <summary>
		/// Each fixed step is split into substeps of at most 2.5 ms, eight at a 0.02 s step, while
		/// Unity simulates a fixed step in one pass.
		/// </summary>
		const double MaxSubstep = 0.0025;
		/// <summary>
		/// Fixed at ten passes for every contact; Unity takes the count from
		/// Physics.defaultSolverIterations or the Rigidbody's solverIterations, six by default, and
		/// a script can change it.
		/// </summary>
		const int Iterations = 10;
		const double Slop = 0.0005;
		const double Baumgarte = 0.2;
		const double MaxPush = 1.0;
		/// <summary>
		/// Contacts are found from 1 mm apart for every collider, where Unity uses each collider's
		/// contactOffset, 0.01 by default and settable per collider.
		/// </summary>
		const double TouchDistance = 0.001;
		/// <summary>
		/// Fixed at 2 m/s, the default of Unity's Physics.bounceThreshold, which a script can
		/// change in Unity but not here; a closing speed below it never bounces.
		/// </summary>
		const double BounceThreshold = 2.0;
		const double StaticSpeed = 0.05;
		const double RollingResistance = 0.01;
		const double SleepDelay = 0.3;
		const double RestDistance = 0.002;
		const double RestAlignment = 0.99996;

		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
		static Dictionary<(Collider, Collider), TouchingPair> touching = new Dictionary<(Collider, Collider), TouchingPair>();
		static bool hooked;

		internal static void Register(Collider collider)
		{
			colliders.Add(collider);
			Hook();
		}

		internal static void Register(Rigidbody body)
		{
			rigidbodies.Add(body);
			Hook();
		}

		static void Hook()
		{
			if (hooked)
				return;
			hooked = true;
			Engine.FixedStep += Step;
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		static Collider FirstCollider(Rigidbody rb)
		{
			foreach (Collider c in rb.GetComponentsInChildren<Collider>())
			{
				if (c.enabled && c.GetComponentInParent<Rigidbody>() == rb)
					return c;
			}
			return null;
		}

		static Vec ColliderCenter(Collider c)
		{
			if (c is SphereCollider sphere)
				return c.WorldCenter(sphere.center);
			if (c is CapsuleCollider capsule)
				return c.WorldCenter(capsule.center);
			if (c is BoxCollider box)
				return c.WorldCenter(box.center);
			return Vec.From(c.transform.position);
		}

		internal static Vec DefaultCenterOfMass(Rigidbody rb)
		{
			Collider c = rb.gameObject != null ? FirstCollider(rb) : null;
			if (c == null)
				return Vec.Zero;
			return Rot.From(rb.transform.rotation).InverseRotate(ColliderCenter(c) - Vec.From(rb.transform.position));
		}

		// Building the step's bodies and shapes from the components

		static Body MakeBody(Rigidbody rb)
		{
			Transform t = rb.transform;
			Vector3 position = t.position;
			Quaternion rotation = t.rotation;
			bool teleported = false;
			if (rb.poseWritten && (position.x != rb.writtenPosition.x || position.y != rb.writtenPosition.y
				|| position.z != rb.writtenPosition.z || rotation.x != rb.writtenRotation.x || rotation.y != rb.writtenRotation.y
				|| rotation.z != rb.writtenRotation.z || rotation.w != rb.writtenRotation.w))
			{
				rb.WakeUp();
				teleported = true;
			}
			Body body = new Body { rb = rb, mass = rb.mass, q = Rot.From(rotation), x = Vec.From(position), teleported = teleported };
			// A kinematic body keeps zero velocity through the step, so it enters contacts as if
			// standing still, while Unity passes a moving kinematic Rigidbody's velocity on to the
			// bodies it hits.
			body.dynamic = !rb.isKinematic && !rb.sleeping;
			if (body.dynamic)
			{
				body.v = Vec.From(rb.m_Velocity);
				body.w = Vec.From(rb.m_AngularVelocity);
			}
			return body;
		}

		/// <summary>Mass, centre of mass and inertia of the body's first collider (sphere 2/5 m r², capsule as a
		/// solid cylinder of its full height, box m (a² + b²) / 12), taken about the centre of mass, in the body's axes.</summary>
		static void SetMassProperties(Body body, Shape first)
		{
			// Only the body's first enabled collider shapes its centre of mass and inertia, where
			// Unity combines every collider attached to the Rigidbody; a centerOfMass set by a
			// script replaces the result as in Unity, but nothing in this method reads a set
			// inertiaTensor.
			Rigidbody rb = body.rb;
			Vec origin = body.x;
			double m = body.mass;
			body.invMass = 1.0 / m;
			Vec inertia = new Vec(m / 6, m / 6, m / 6);
			Vec com = Vec.Zero;
			if (first != null)
			{
				com = body.q.InverseRotate(first.pos - origin);
				if (first.kind == ShapeKind.Sphere)
				{
					double i = 0.4 * m * first.radius * first.radius;
					inertia = new Vec(i, i, i);
				}
				else if (first.kind == ShapeKind.Capsule)
				{
					double r = first.radius, height = 2 * (first.halfSegment + r);
					double side = m * (3 * r * r + height * height) / 12;
					inertia = new Vec(side, side, side);
					inertia[first.axisIndex] = 0.5 * m * r * r;
				}
				else
				{
					Vec s = first.half * 2;
					inertia = new Vec(m * (s.y * s.y + s.z * s.z) / 12, m * (s.x * s.x + s.z * s.z) / 12, m * (s.x * s.x + s.y * s.y) / 12);
				}
			}
			if (rb.centerOfMassSet)
				com = Vec.From(rb.centerOfMass);
			body.com = com;
			body.invInertia = new Vec(1 / Math.Max(inertia.x, 1e-9), 1 / Math.Max(inertia.y, 1e-9), 1 / Math.Max(inertia.z, 1e-9));
			body.x = origin + body.q.Rotate(com);
		}

		static Shape MakeShape(Collider c, Body body)
		{
			Shape s = new Shape { collider = c, body = body, rot = Rot.From(c.transform.rotation) };
			if (c is SphereCollider sphere)
			{
				s.kind = ShapeKind.Sphere;
				s.pos = c.WorldCenter(sphere.center);
				s.radius = sphere.WorldRadius();
			}
			else if (c is CapsuleCollider capsule)
			{
				s.kind = ShapeKind.Capsule;
				s.pos = c.WorldCenter(capsule.center);
				s.radius = capsule.WorldRadius();
				s.halfSegment = capsule.WorldHalfSegment();
				s.axisIndex = capsule.Axis;
			}
			else if (c is BoxCollider box)
			{
				s.kind = ShapeKind.Box;
				s.pos = c.WorldCenter(box.center);
				s.half = box.WorldHalfSize();
			}
			else
				return null;
			PhysicMaterial material = c.sharedMaterial;
			if (material != null)
			{
				s.friction = material.dynamicFriction;
				s.staticFriction = material.staticFriction;
				s.bounciness = material.bounciness;
				s.frictionCombine = material.frictionCombine;
				s.bounceCombine = material.bounceCombine;
			}
			else
			{
				s.friction = 0.6;
				s.staticFriction = 0.6;
			}
			return s;
		}

		static void Place(Shape s)
		{
			if (s.body != Body.Static)
			{
				s.localPos = s.body.q.InverseRotate(s.pos - s.body.x);
				s.localRot = s.body.q.Inverse() * s.rot;
			}
			s.UpdatePose();
		}

		// The fixed step

		static void Step()
		{
			double dt = Time.fixedDeltaTime;
			if (dt <= 0)
				return;
			colliders.RemoveAll(c => c.destroyed);
			rigidbodies.RemoveAll(r => r.destroyed);

			Dictionary<Rigidbody, Body> bodyOf = new Dictionary<Rigidbody, Body>();
			List<Body> bodies = new List<Body>();
			foreach (Rigidbody rb in rigidbodies)
			{
				if (!Live(rb))
					continue;
				Body body = MakeBody(rb);
				bodyOf[rb] = body;
				bodies.Add(body);
			}

			List<Shape> shapes = new List<Shape>();
			Dictionary<Body, Shape> firstShape = new Dictionary<Body, Shape>();
			HashSet<Collider> present = new HashSet<Collider>();
			foreach (Collider c in colliders)
			{
				if (!c.enabled || !Live(c))
					continue;
				Rigidbody rb = c.GetComponentInParent<Rigidbody>();
				Body body = rb != null && bodyOf.TryGetValue(rb, out Body owner) ? owner : Body.Static;
				Shape s = MakeShape(c, body);
				if (s == null)
					continue;
				shapes.Add(s);
				present.Add(c);
				if (body != Body.Static && !firstShape.ContainsKey(body))
					firstShape[body] = s;
			}
			foreach (Body body in bodies)
			{
				firstShape.TryGetValue(body, out Shape first);
				SetMassProperties(body, first);
				body.moved = body.dynamic;
			}
			foreach (Shape s in shapes)
				Place(s);

			Dictionary<(Collider, Collider), TouchingPair> now = new Dictionary<(Collider, Collider), TouchingPair>();
			int substeps = Math.Max(1, (int)Math.Ceiling(dt / MaxSubstep - 1e-9));
			double h = dt / substeps;
			List<Contact> contacts = new List<Contact>();
			List<ContactData> found = new List<ContactData>();
			Vec gravity = Vec.From(Physics.gravity);
			bool anyAwake = bodies.Exists(b => b.dynamic);
			for (int step = 0; step < substeps && anyAwake; step++)
			{
				foreach (Body body in bodies)
				{
					if (!body.dynamic)
						continue;
					if (body.rb.useGravity)
						body.v = body.v + gravity * h;
					body.v = body.v / (1 + body.rb.drag * h);
					body.w = body.w / (1 + body.rb.angularDrag * h);
				}
				foreach (Shape s in shapes)
				{
					if (s.body.dynamic)
						s.UpdatePose();
				}
				FindContacts(shapes, h, contacts, found);
				Solve(contacts);
				Push(contacts);
				Record(contacts, step, now);
				foreach (Body body in bodies)
				{
					if (!body.dynamic)
						continue;
					double max = body.rb.maxAngularVelocity;
					if (body.w.LengthSq > max * max)
						body.w = body.w.Normalized() * max;
					body.x = body.x + (body.v + body.pushV) * h;
					body.q = body.q.Integrate(body.w + body.pushW, h);
					body.pushV = Vec.Zero;
					body.pushW = Vec.Zero;
					body.moved = true;
				}
			}

			foreach (Body body in bodies)
				Finish(body, dt);

			// Pairs that no awake or moved body took part in keep touching as they were (a sleeping pin stays on the lane).
			foreach (var pair in touching)
			{
				if (now.ContainsKey(pair.Key) || !present.Contains(pair.Key.Item1) || !present.Contains(pair.Key.Item2))
					continue;
				if (!Moved(pair.Key.Item1, bodyOf) && !Moved(pair.Key.Item2, bodyOf))
					now[pair.Key] = pair.Value;
			}
			Dictionary<(Collider, Collider), TouchingPair> before = touching;
			touching = now;
			// Only Enter and Exit go out; Unity also sends OnCollisionStay in every fixed step
			// that a pair keeps touching, and this code sends no such message.
			foreach (var pair in now)
			{
				if (!before.ContainsKey(pair.Key))
					SendEnter(pair.Value);
			}
			foreach (var pair in before)
			{
				if (!now.ContainsKey(pair.Key))
					SendExit(pair.Value);
			}
		}

		static bool Moved(Collider c, Dictionary<Rigidbody, Body> bodyOf)
		{
			Rigidbody rb = c.GetComponentInParent<Rigidbody>();
			return rb != null && bodyOf.TryGetValue(rb, out Body body) && (body.moved || body.teleported);
		}

		static void Finish(Body body, double dt)
		{
			Rigidbody rb = body.rb;
			if (body.moved && !rb.isKinematic)
			{
				// Asleep once slow for a while without going anywhere: a pin creeping over its edge stays awake.
				Vec origin = body.x - body.q.Rotate(body.com);
				bool still = rb.restTime > 0 && (origin - rb.restPosition).LengthSq < RestDistance * RestDistance
					&& Math.Abs(Rot.Dot(body.q, rb.restRotation)) > RestAlignment;
				if (body.dynamic && body.Energy() < rb.sleepThreshold)
				{
					if (!still)
					{
						rb.restTime = 0;
						rb.restPosition = origin;
						rb.restRotation = body.q;
					}
					rb.restTime += dt;
					if (rb.restTime >= SleepDelay)
					{
						rb.sleeping = true;
						body.v = Vec.Zero;
						body.w = Vec.Zero;
					}
				}
				else
					rb.restTime = 0;
				rb.m_Velocity = body.v.ToVector3();
				rb.m_AngularVelocity = body.w.ToVector3();
				Transform t = rb.transform;
				t.position = (body.x - body.q.Rotate(body.com)).ToVector3();
				t.rotation = body.q.ToQuaternion();
			}
			else if (rb.sleeping)
			{
				rb.m_Velocity = Vector3.zero;
				rb.m_AngularVelocity = Vector3.zero;
			}
			rb.writtenPosition = rb.transform.position;
			rb.writtenRotation = rb.transform.rotation;
			rb.poseWritten = true;
		}

		// Contacts

		static bool Overlap(Shape a, Shape b, double margin)
		{
			return a.min.x - margin <= b.max.x && b.min.x - margin <= a.max.x
				&& a.min.y - margin <= b.max.y && b.min.y - margin <= a.max.y
				&& a.min.z - margin <= b.max.z && b.min.z - margin <= a.max.z;
		}

		static void FindContacts(List<Shape> shapes, double h, List<Contact> contacts, List<ContactData> found)
		{
			contacts.Clear();
			bool[] awake = new bool[shapes.Count];
			for (int i = 0; i < shapes.Count; i++)
				awake[i] = shapes[i].body.dynamic;
			for (int i = 0; i < shapes.Count; i++)
			{
				if (!awake[i])
					continue;
				Shape a = shapes[i];
				for (int j = 0; j < shapes.Count; j++)
				{
					Shape b = shapes[j];
					if (j == i || (awake[j] && j < i) || b.body == a.body)
						continue;
					if (!Overlap(a, b, TouchDistance))
						continue;
					found.Clear();
					Narrowphase.Collide(a, b, TouchDistance, found);
					if (found.Count == 0)
						continue;
					if (!b.body.dynamic && b.body.rb != null && a.body.Energy() > a.body.rb.sleepThreshold)
					{
						b.body.Wake();
						if (b.body.dynamic)
						{
							b.body.moved = true;
							b.UpdatePose();
						}
					}
					foreach (ContactData d in found)
						contacts.Add(Prepare(a, b, d, h));
				}
			}
		}

		static double EffectiveMass(Contact c, Vec dir)
		{
			Vec ca = Vec.Cross(c.ra, dir), cb = Vec.Cross(c.rb, dir);
			double k = (c.aMoves ? c.a.invMass : 0) + (c.bMoves ? c.b.invMass : 0)
				+ Vec.Dot(Vec.Cross(c.a.InvInertiaTimes(ca), c.ra), dir) + Vec.Dot(Vec.Cross(c.b.InvInertiaTimes(cb), c.rb), dir);
			return k > 1e-12 ? 1 / k : 0;
		}

		static Contact Prepare(Shape sa, Shape sb, ContactData d, double h)
		{
			Contact c = new Contact { sa = sa, sb = sb, a = sa.body, b = sb.body, p = d.point, n = d.normal, depth = d.depth };
			c.aMoves = c.a.dynamic;
			c.bMoves = c.b.dynamic;
			c.ra = c.p - c.a.x;
			c.rb = c.p - c.b.x;
			Vec.Basis(c.n, out c.t1, out c.t2);
			c.massN = EffectiveMass(c, c.n);
			c.massT1 = EffectiveMass(c, c.t1);
			c.massT2 = EffectiveMass(c, c.t2);
			c.vrel0 = c.a.VelocityAt(c.p) - c.b.VelocityAt(c.p);
			double vn = Vec.Dot(c.vrel0, c.n);
			double slip = (c.vrel0 - c.n * vn).Length;
			c.mu = slip < StaticSpeed
				? PhysicMaterial.Combine(sa.staticFriction, sa.frictionCombine, sb.staticFriction, sb.frictionCombine)
				: PhysicMaterial.Combine(sa.friction, sa.frictionCombine, sb.friction, sb.frictionCombine);
			double e = PhysicMaterial.Combine(sa.bounciness, sa.bounceCombine, sb.bounciness, sb.bounceCombine);
			c.target = vn < -BounceThreshold ? -e * vn : 0;
			c.push = Math.Min(MaxPush, Baumgarte / h * Math.Max(0, c.depth - Slop));

			// Rolling resistance has no counterpart in Unity, whose physics applies no rolling
			// friction: its impulse is capped at 0.01 times the normal impulse times the larger
			// sphere or capsule radius, so here a ball rolling on a flat surface slows even with
			// zero angular drag.
			double roll = Math.Max(sa.kind == ShapeKind.Box ? 0 : sa.radius, sb.kind == ShapeKind.Box ? 0 : sb.radius);
			Vec spin = c.a.w - c.b.w;
			Vec rolling = spin - c.n * Vec.Dot(spin, c.n);
			if (roll > 0 && rolling.LengthSq > 1e-12)
			{
				c.rollAxis = rolling.Normalized();
				double k = Vec.Dot(c.rollAxis, c.a.InvInertiaTimes(c.rollAxis)) + Vec.Dot(c.rollAxis, c.b.InvInertiaTimes(c.rollAxis));
				c.massRoll = k > 1e-12 ? 1 / k : 0;
				c.rollRadius = roll;
			}
			return c;
		}

		static void Apply(Contact c, Vec impulse)
		{
			Body a = c.a, b = c.b;
			if (c.aMoves)
			{
				a.v = a.v + impulse * a.invMass;
				a.w = a.w + a.InvInertiaTimes(Vec.Cross(c.ra, impulse));
			}
			if (c.bMoves)
			{
				b.v = b.v - impulse * b.invMass;
				b.w = b.w - b.InvInertiaTimes(Vec.Cross(c.rb, impulse));
			}
		}

		static void Solve(List<Contact> contacts)
		{
			for (int it = 0; it < Iterations; it++)
			{
				foreach (Contact c in contacts)
				{
					// A contact within the touch distance but not yet overlapping only counts for the messages.
					if ((!c.aMoves && !c.bMoves) || c.depth < 0)
						continue;
					Vec vrel = c.a.VelocityAt(c.p) - c.b.VelocityAt(c.p);
					double vn = Vec.Dot(vrel, c.n);
					double old = c.lambdaN;
					c.lambdaN = Math.Max(0, old + c.massN * (c.target - vn));
					Apply(c, c.n * (c.lambdaN - old));

					// Coulomb friction at the contact point: it is what turns a skid into a roll and makes spin hook.
					vrel = c.a.VelocityAt(c.p) - c.b.VelocityAt(c.p);
					double old1 = c.lambdaT1, old2 = c.lambdaT2;
					double l1 = old1 - c.massT1 * Vec.Dot(vrel, c.t1);
					double l2 = old2 - c.massT2 * Vec.Dot(vrel, c.t2);
					double limit = c.mu * c.lambdaN;
					double len = Math.Sqrt(l1 * l1 + l2 * l2);
					if (len > limit)
					{
						l1 *= limit / len;
						l2 *= limit / len;
					}
					c.lambdaT1 = l1;
					c.lambdaT2 = l2;
					Apply(c, c.t1 * (l1 - old1) + c.t2 * (l2 - old2));

					if (c.massRoll > 0)
					{
						double spin = Vec.Dot(c.a.w - c.b.w, c.rollAxis);
						double oldRoll = c.lambdaRoll;
						double cap = RollingResistance * c.lambdaN * c.rollRadius;
						c.lambdaRoll = Math.Clamp(oldRoll - c.massRoll * spin, -cap, cap);
						Vec turn = c.rollAxis * (c.lambdaRoll - oldRoll);
						if (c.aMoves)
							c.a.w = c.a.w + c.a.InvInertiaTimes(turn);
						if (c.bMoves)
							c.b.w = c.b.w - c.b.InvInertiaTimes(turn);
					}
				}
			}
		}

		/// <summary>Moves overlapping bodies apart through push velocities that last one substep only.</summary>
		static void Push(List<Contact> contacts)
		{
			for (int it = 0; it < Iterations; it++)
			{
				foreach (Contact c in contacts)
				{
					if (c.push <= 0 || (!c.aMoves && !c.bMoves))
						continue;
					Vec va = c.a.pushV + Vec.Cross(c.a.pushW, c.ra), vb = c.b.pushV + Vec.Cross(c.b.pushW, c.rb);
					double vn = Vec.Dot(va - vb, c.n);
					double old = c.lambdaPush;
					c.lambdaPush = Math.Max(0, old + c.massN * (c.push - vn));
					Vec impulse = c.n * (c.lambdaPush - old);
					if (c.aMoves)
					{
						c.a.pushV = c.a.pushV + impulse * c.a.invMass;
						c.a.pushW = c.a.pushW + c.a.InvInertiaTimes(Vec.Cross(c.ra, impulse));
					}
					if (c.bMoves)
					{
						c.b.pushV = c.b.pushV - impulse * c.b.invMass;
						c.b.pushW = c.b.pushW - c.b.InvInertiaTimes(Vec.Cross(c.rb, impulse));
					}
				}
			}
		}

		// Collision messages

		static void Record(List<Contact> contacts, int step, Dictionary<(Collider, Collider), TouchingPair> now)
		{
			foreach (Contact c in contacts)
			{
				Collider ca = c.sa.collider, cb = c.sb.collider;
				bool flip = ca.GetInstanceID() > cb.GetInstanceID();
				var key = flip ? (cb, ca) : (ca, cb);
				if (!now.TryGetValue(key, out TouchingPair pair))
				{
					pair = new TouchingPair { first = key.Item1, second = key.Item2, substep = step };
					now[key] = pair;
				}
				if (pair.substep != step)
					continue;
				Vec normal = flip ? -c.n : c.n;
				Vec relative = flip ? -c.vrel0 : c.vrel0;
				int count = pair.points.Count;
				pair.relativeVelocity = (pair.relativeVelocity * count + relative) / (count + 1);
				pair.points.Add((c.p, normal));
			}
		}

		static GameObject ObjectOf(Collider c)
		{
			Rigidbody rb = c.GetComponentInParent<Rigidbody>();
			return rb != null ? rb.gameObject : c.gameObject;
		}

		static Collision View(TouchingPair pair, bool fromFirst, bool withContacts)
		{
			Collider other = fromFirst ? pair.second : pair.first;
			double sign = fromFirst ? 1 : -1;
			ContactPoint[] points = new ContactPoint[withContacts ? pair.points.Count : 0];
			for (int i = 0; i < points.Length; i++)
				points[i] = new ContactPoint { point = pair.points[i].point.ToVector3(), normal = (pair.points[i].normal * sign).ToVector3() };
			return new Collision
			{
				gameObject = ObjectOf(other),
				collider = other,
				relativeVelocity = (pair.relativeVelocity * -sign).ToVector3(),
				contacts = points
			};
		}

		static void Send(Collider receiver, string message, Collision collision)
		{
			if (receiver.destroyed || receiver.gameObject == null)
				return;
			receiver.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = receiver.GetComponentInParent<Rigidbody>();
			if (rb != null && rb.gameObject != receiver.gameObject)
				rb.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
		}

		static void SendEnter(TouchingPair pair)
		{
			Send(pair.first, "OnCollisionEnter", View(pair, true, true));
			Send(pair.second, "OnCollisionEnter", View(pair, false, true));
		}

		static void SendExit(TouchingPair pair)
		{
			// The velocities of now, not of the first touch.
			pair.relativeVelocity = Velocity(pair.first) - Velocity(pair.second);
			Send(pair.first, "OnCollisionExit", View(pair, true, false));
			Send(pair.second, "OnCollisionExit", View(pair, false, false));
		}

		static Vec Velocity(Collider c)
		{
			if (c.destroyed || c.gameObject == null)
				return Vec.Zero;
			Rigidbody rb = c.GetComponentInParent<Rigidbody>();
			return rb != null && !rb.destroyed ? Vec.From(rb.velocity) : Vec.Zero;
		}
	}
}
