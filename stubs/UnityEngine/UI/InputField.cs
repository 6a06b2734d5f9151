// Stand-in for the Unity engine (UnityEngine.UI.InputField): text edited through the on-screen keyboard, no rendering.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, IDeselectHandler
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField] string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		[NonSerialized] TouchScreenKeyboard m_Keyboard;
		[NonSerialized] bool m_Editing;
		[NonSerialized] bool m_WasCanceled;
		[NonSerialized] string m_OriginalText;

		/// <summary>Setting a different value sends onValueChanged (and updates an open keyboard).</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (m_Text == value)
					return;
				m_Text = value;
				if (m_Editing && m_Keyboard != null)
					m_Keyboard.text = value;
				onValueChanged.Invoke(m_Text);
			}
		}

		public SubmitEvent onEndEdit
		{
			get
			{
				if (m_OnEndEdit == null)
					m_OnEndEdit = new SubmitEvent();
				return m_OnEndEdit;
			}
		}

		public OnChangeEvent onValueChanged
		{
			get
			{
				if (m_OnValueChanged == null)
					m_OnValueChanged = new OnChangeEvent();
				return m_OnValueChanged;
			}
		}

		/// <summary>The keyboard of the last edit; it stays readable (with its final status) after the edit ends,
		/// so onEndEdit listeners can see how it was closed.</summary>
		public TouchScreenKeyboard touchScreenKeyboard
		{
			get { return m_Keyboard; }
		}

		/// <summary>Starts editing: the field becomes the selected object and the on-screen keyboard opens where
		/// the device has one.</summary>
		public void ActivateInputField()
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			EventSystem system = EventSystem.current;
			if (system != null && system.currentSelectedGameObject != gameObject)
				system.SetSelectedGameObject(gameObject);
			if (m_Editing)
			{
				if (m_Keyboard != null && !m_Keyboard.active)
				{
					m_Keyboard.active = true;
					m_Keyboard.text = m_Text;
				}
				return;
			}
			m_Editing = true;
			m_WasCanceled = false;
			m_OriginalText = m_Text;
			m_Keyboard = TouchScreenKeyboard.isSupported ? TouchScreenKeyboard.Open(m_Text) : null;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			ActivateInputField();
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			EndEdit();
		}

		/// <summary>While editing, takes the keyboard's text; once the keyboard is closed (done, canceled or lost
		/// focus) the edit ends, a cancel restoring the text from before.</summary>
		protected virtual void LateUpdate()
		{
			if (!m_Editing || m_Keyboard == null)
				return;
			text = m_Keyboard.text;
			if (m_Keyboard.status != TouchScreenKeyboard.Status.Visible)
			{
				if (m_Keyboard.status == TouchScreenKeyboard.Status.Canceled)
					m_WasCanceled = true;
				EndEdit();
			}
		}

		protected override void OnDisable()
		{
			EndEdit();
			base.OnDisable();
		}

		void EndEdit()
		{
			if (!m_Editing)
				return;
			m_Editing = false;
			if (m_WasCanceled)
				text = m_OriginalText;
			if (m_Keyboard != null)
				m_Keyboard.active = false;
			onEndEdit.Invoke(m_Text);
		}
	}
}
