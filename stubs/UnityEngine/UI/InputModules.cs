// Stand-in for the Unity engine (UnityEngine.EventSystems input modules): the EventSystem picks and ticks one of these.
using System;

namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(EventSystem))]
	public abstract class BaseInputModule : UIBehaviour
	{
		[NonSerialized] EventSystem m_EventSystem;

		protected EventSystem eventSystem
		{
			get
			{
				if (m_EventSystem == null)
					m_EventSystem = GetComponent<EventSystem>();
				return m_EventSystem;
			}
		}

		public virtual bool IsModuleSupported()
		{
			return true;
		}

		public virtual void ActivateModule()
		{
		}

		public virtual void DeactivateModule()
		{
		}

		public abstract void Process();
	}

	/// <summary>Pointer and navigation input reach the UI through the host's commands (ExecuteEvents), so Process
	/// has nothing to read here; activation selects the first selected object, as Unity's module does.</summary>
	public class StandaloneInputModule : BaseInputModule
	{
		public override void ActivateModule()
		{
			base.ActivateModule();
			GameObject toSelect = eventSystem.currentSelectedGameObject;
			if (toSelect == null)
				toSelect = eventSystem.firstSelectedGameObject;
			eventSystem.SetSelectedGameObject(toSelect);
		}

		public override void DeactivateModule()
		{
			base.DeactivateModule();
			if (eventSystem != null)
				eventSystem.SetSelectedGameObject(null);
		}

		public override void Process()
		{
		}
	}
}
