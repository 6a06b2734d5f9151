// Stand-in for the Unity engine (UnityEngine.UI.Image, RawImage): plain objects, no rendering.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] bool m_PreserveAspect;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set { m_PreserveAspect = value; }
		}
	}

	public class RawImage : MaskableGraphic
	{
	}
}
