// Stand-in for the Unity engine (UnityEngine.AnimationClip): a data holder; it can fade a CanvasGroup, nothing else.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		/// <summary>Length in seconds (computed from the curves in Unity; set by whoever builds the clip here).</summary>
		public float length { get; set; }

		/// <summary>The one curve a clip can carry here: the CanvasGroup alpha at time 0 and at the end, linear in
		/// between. Negative means the clip does not animate alpha.</summary>
		public float alphaFrom = -1f;
		public float alphaTo = -1f;

		public void SampleAnimation(GameObject go, float time)
		{
			if (go == null || alphaFrom < 0f || alphaTo < 0f)
				return;
			CanvasGroup group = go.GetComponent<CanvasGroup>();
			if (group == null)
				return;
			float t = length > 0f ? Mathf.Clamp01(time / length) : 1f;
			group.alpha = Mathf.Lerp(alphaFrom, alphaTo, t);
		}
	}
}
