// Stand-in for the Unity engine (UnityEngine.Animator): no state machine or curves; it records the triggers asked of it,
// and a state that is played sends the animation event of its clip (given by the scene builder) when the clip ends. The
// first state added is the default state, played whenever the animator is enabled.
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

		[SerializeField] List<string> m_StateNames = new List<string>();
		[SerializeField] List<float> m_StateLengths = new List<float>();
		[SerializeField] List<string> m_StateEvents = new List<string>();

		[NonSerialized] HashSet<string> m_Triggers;
		[NonSerialized] int m_PlayCount;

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

		/// <summary>Stand-in only: a state whose clip lasts the given seconds and ends with an event calling the named
		/// method (by SendMessage), as the clip's animation event does.</summary>
		public void AddState(string stateName, float length, string eventFunction)
		{
			m_StateNames.Add(stateName);
			m_StateLengths.Add(length);
			m_StateEvents.Add(eventFunction);
		}

		/// <summary>Starts the state; a state played after it cancels its event. An inactive object sends none.</summary>
		public void Play(string stateName)
		{
			int index = m_StateNames.IndexOf(stateName);
			int play = ++m_PlayCount;
			if (index < 0)
				return;
			string eventFunction = m_StateEvents[index];
			StandIn.Engine.Post(() =>
			{
				if (this != null && play == m_PlayCount && isActiveAndEnabled)
					gameObject.SendMessage(eventFunction, SendMessageOptions.DontRequireReceiver);
			}, m_StateLengths[index]);
		}

		void OnEnable()
		{
			if (m_StateNames.Count > 0)
				Play(m_StateNames[0]);
		}

		HashSet<string> Triggers()
		{
			if (m_Triggers == null)
				m_Triggers = new HashSet<string>();
			return m_Triggers;
		}
	}
}
