// Stand-in for the Unity engine (UnityEngine.Canvas, RenderMode): a plain object, no rendering.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		[SerializeField] Camera m_Camera;
		[SerializeField] float m_ScaleFactor = 1f;

		public RenderMode renderMode
		{
			get { return m_RenderMode; }
			set { m_RenderMode = value; }
		}

		public Camera worldCamera
		{
			get { return m_Camera; }
			set { m_Camera = value; }
		}

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value; }
		}
	}
}
