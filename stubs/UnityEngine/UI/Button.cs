// Stand-in for the Unity engine (UnityEngine.UI.Button): a click or submit runs onClick, no rendering.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get
			{
				if (m_OnClick == null)
					m_OnClick = new ButtonClickedEvent();
				return m_OnClick;
			}
		}

		void Press()
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			onClick.Invoke();
		}

		/// <summary>
		/// Unity presses only on a left-button click; this stub presses on any click.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();
		}
	}
}
