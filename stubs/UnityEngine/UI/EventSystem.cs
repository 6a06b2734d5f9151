// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem): the current selection and the input module tick.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		// Enabled event systems in the order they were enabled; the first is the current one.
		static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

		[SerializeField] GameObject m_FirstSelected;
		[SerializeField] bool m_sendNavigationEvents = true;

		[NonSerialized] GameObject m_CurrentSelected;
		[NonSerialized] BaseInputModule m_CurrentInputModule;
		[NonSerialized] bool m_SelectionGuard;

		public static EventSystem current
		{
			get
			{
				s_EventSystems.RemoveAll(e => e == null);
				return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
			}
		}

		public GameObject firstSelectedGameObject
		{
			get { return m_FirstSelected; }
			set { m_FirstSelected = value; }
		}

		public bool sendNavigationEvents
		{
			get { return m_sendNavigationEvents; }
			set { m_sendNavigationEvents = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		/// <summary>Sends OnDeselect to the old selection and OnSelect to the new one. A selection made from inside
		/// one of those handlers is refused, as Unity does.</summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + (selected == null ? "null" : selected.name) + " while already selecting an object.");
				return;
			}
			if (selected == m_CurrentSelected)
				return;
			m_SelectionGuard = true;
			try
			{
				BaseEventData eventData = new BaseEventData(this);
				ExecuteEvents.Execute(m_CurrentSelected, eventData, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, eventData, ExecuteEvents.selectHandler);
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!s_EventSystems.Contains(this))
				s_EventSystems.Add(this);
		}

		protected override void OnDisable()
		{
			if (m_CurrentInputModule != null)
			{
				m_CurrentInputModule.DeactivateModule();
				m_CurrentInputModule = null;
			}
			s_EventSystems.Remove(this);
			base.OnDisable();
		}

		/// <summary>Only the current event system ticks: the first enabled, supported input module becomes current
		/// (activated on that frame) and is processed on the following frames.</summary>
		protected virtual void Update()
		{
			if (current != this)
				return;
			BaseInputModule chosen = null;
			foreach (BaseInputModule module in GetComponents<BaseInputModule>())
			{
				if (module != null && module.isActiveAndEnabled && module.IsModuleSupported())
				{
					chosen = module;
					break;
				}
			}
			if (chosen != m_CurrentInputModule)
			{
				if (m_CurrentInputModule != null)
					m_CurrentInputModule.DeactivateModule();
				m_CurrentInputModule = chosen;
				if (chosen != null)
					chosen.ActivateModule();
				return;
			}
			if (m_CurrentInputModule != null)
				m_CurrentInputModule.Process();
		}
	}
}
