// Stand-in for the Unity engine (UnityEngine.CanvasGroup): alpha and interactable for a UI subtree, no rendering.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;

		/// <summary>Reading it first applies a legacy Animation playing on the same object, so the value is the one
		/// that object's animation has reached now.</summary>
		public float alpha
		{
			get
			{
				Animation animation = gameObject != null ? gameObject.GetComponent<Animation>() : null;
				if (animation != null)
					animation.Evaluate();
				return m_Alpha;
			}
			set
			{
				if (m_Alpha == value)
					return;
				m_Alpha = value;
				SendCanvasGroupChanged();
			}
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
					return;
				m_Interactable = value;
				SendCanvasGroupChanged();
			}
		}

		/// <summary>Held only: taps reach objects by name here, there is no raycasting.</summary>
		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set
			{
				if (m_BlocksRaycasts == value)
					return;
				m_BlocksRaycasts = value;
				SendCanvasGroupChanged();
			}
		}

		/// <summary>Unity tells the scripts of the group's object and of everything under it that a group changed.</summary>
		void SendCanvasGroupChanged()
		{
			if (gameObject == null || !gameObject.activeInHierarchy)
				return;
			gameObject.BroadcastMessage("OnCanvasGroupChanged", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
