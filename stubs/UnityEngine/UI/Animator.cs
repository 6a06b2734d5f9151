// Stand-in for the Unity engine (UnityEngine.Animator): no state machine; it records the triggers and states asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class Animator : Behaviour
	{
		[SerializeField] float m_Speed = 1f;

		[NonSerialized] HashSet<string> m_Triggers;

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public void SetTrigger(string name)
		{
			Triggers().Add(name);
		}

		public void ResetTrigger(string name)
		{
			Triggers().Remove(name);
		}

		public void Play(string stateName)
		{
		}

		HashSet<string> Triggers()
		{
			if (m_Triggers == null)
				m_Triggers = new HashSet<string>();
			return m_Triggers;
		}
	}
}
