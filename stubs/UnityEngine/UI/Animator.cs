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
		[NonSerialized] string m_LastTrigger;
		[NonSerialized] string m_LastState;

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public void SetTrigger(string name)
		{
			Triggers().Add(name);
			m_LastTrigger = name;
		}

		public void ResetTrigger(string name)
		{
			Triggers().Remove(name);
		}

		public void Play(string stateName)
		{
			m_LastState = stateName;
		}

		/// <summary>Stand-in only: the last trigger set, for tests to read.</summary>
		public string lastTrigger
		{
			get { return m_LastTrigger; }
		}

		/// <summary>Stand-in only: the last state played, for tests to read.</summary>
		public string lastState
		{
			get { return m_LastState; }
		}

		/// <summary>Stand-in only: whether a trigger is set and not reset (nothing consumes triggers here).</summary>
		public bool IsTriggerSet(string name)
		{
			return Triggers().Contains(name);
		}

		HashSet<string> Triggers()
		{
			if (m_Triggers == null)
				m_Triggers = new HashSet<string>();
			return m_Triggers;
		}
	}
}
