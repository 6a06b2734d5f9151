// Stand-in for the Unity engine (UnityEngine.UI.Selectable): interactable state and automatic navigation, no visual
// transitions.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public class AnimationTriggers
	{
		[SerializeField] string m_NormalTrigger = "Normal";
		[SerializeField] string m_HighlightedTrigger = "Highlighted";

		public string normalTrigger
		{
			get { return m_NormalTrigger; }
			set { m_NormalTrigger = value; }
		}

		public string highlightedTrigger
		{
			get { return m_HighlightedTrigger; }
			set { m_HighlightedTrigger = value; }
		}
	}

	public class Selectable : UIBehaviour, IMoveHandler
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] AnimationTriggers m_AnimationTriggers = new AnimationTriggers();

		/// <summary>Turning it off while selected clears the selection, as Unity does.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
					return;
				m_Interactable = value;
				EventSystem system = EventSystem.current;
				if (!value && system != null && system.currentSelectedGameObject == gameObject)
					system.SetSelectedGameObject(null);
			}
		}

		public AnimationTriggers animationTriggers
		{
			get
			{
				if (m_AnimationTriggers == null)
					m_AnimationTriggers = new AnimationTriggers();
				return m_AnimationTriggers;
			}
		}

		/// <summary>Automatic navigation with no layout: the sibling selectables stand in a row in their order, so a move
		/// left or up selects the previous active, interactable one and a move right or down the next.</summary>
		public virtual void OnMove(AxisEventData eventData)
		{
			if (eventData.moveDir == MoveDirection.None || transform.parent == null)
				return;
			int step = eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Up ? -1 : 1;
			Transform row = transform.parent;
			for (int index = row.children.IndexOf(transform) + step; index >= 0 && index < row.childCount; index += step)
			{
				Selectable next = row.GetChild(index).GetComponent<Selectable>();
				if (next != null && next.isActiveAndEnabled && next.IsInteractable())
				{
					EventSystem.current.SetSelectedGameObject(next.gameObject);
					return;
				}
			}
		}

		/// <summary>Its own flag, and every enabled CanvasGroup above it (or on it) must allow interaction.</summary>
		protected bool IsInteractable()
		{
			if (!m_Interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.interactable)
						return false;
				}
			}
			return true;
		}
	}
}
