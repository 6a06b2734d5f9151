// Stand-in for the Unity engine (UnityEngine.PhysicMaterial, PhysicMaterialCombine): friction and bounciness of a
// collider's surface, and how two surfaces' values are combined at a contact.
using System;

namespace UnityEngine
{
	public enum PhysicMaterialCombine
	{
		Average = 0,
		Multiply = 1,
		Minimum = 2,
		Maximum = 3
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}

		public PhysicMaterial(string name)
		{
			this.name = name;
		}

		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
		public float bounciness { get; set; }
		public PhysicMaterialCombine frictionCombine { get; set; } = PhysicMaterialCombine.Average;
		public PhysicMaterialCombine bounceCombine { get; set; } = PhysicMaterialCombine.Average;

		internal PhysicMaterial Copy()
		{
			return new PhysicMaterial(name + " (Instance)")
			{
				dynamicFriction = dynamicFriction,
				staticFriction = staticFriction,
				bounciness = bounciness,
				frictionCombine = frictionCombine,
				bounceCombine = bounceCombine
			};
		}

		// When the two modes differ the one of higher priority wins: Maximum > Multiply > Minimum > Average.
		static int Priority(PhysicMaterialCombine mode)
		{
			switch (mode)
			{
				case PhysicMaterialCombine.Maximum:
					return 3;
				case PhysicMaterialCombine.Multiply:
					return 2;
				case PhysicMaterialCombine.Minimum:
					return 1;
				default:
					return 0;
			}
		}

		internal static double Combine(double a, PhysicMaterialCombine modeA, double b, PhysicMaterialCombine modeB)
		{
			PhysicMaterialCombine mode = Priority(modeA) >= Priority(modeB) ? modeA : modeB;
			switch (mode)
			{
				case PhysicMaterialCombine.Maximum:
					return Math.Max(a, b);
				case PhysicMaterialCombine.Multiply:
					return a * b;
				case PhysicMaterialCombine.Minimum:
					return Math.Min(a, b);
				default:
					return (a + b) * 0.5;
			}
		}
	}
}
