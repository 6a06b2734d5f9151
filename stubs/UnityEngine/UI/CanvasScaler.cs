// Stand-in for the Unity engine (UnityEngine.UI.CanvasScaler): sets the root canvas's scale factor every frame.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize = 0,
			ScaleWithScreenSize = 1
		}

		[SerializeField] ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
		[SerializeField] protected float m_ScaleFactor = 1f;
		[SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField] protected float m_MatchWidthOrHeight = 0f;

		[NonSerialized] Canvas m_Canvas;

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set
			{
				const float minimum = 0.00001f;
				m_ReferenceResolution = new Vector2(Math.Max(value.x, minimum), Math.Max(value.y, minimum));
			}
		}

		public float matchWidthOrHeight
		{
			get { return m_MatchWidthOrHeight; }
			set { m_MatchWidthOrHeight = value; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			m_Canvas = GetComponent<Canvas>();
			Handle();
		}

		protected override void OnDisable()
		{
			SetScaleFactor(1f);
			base.OnDisable();
		}

		protected virtual void Update()
		{
			Handle();
		}

		/// <summary>Only a root canvas is scaled; a world-space one goes to HandleWorldCanvas.</summary>
		protected virtual void Handle()
		{
			if (m_Canvas == null)
				m_Canvas = GetComponent<Canvas>();
			if (m_Canvas == null || !IsRootCanvas())
				return;
			if (m_Canvas.renderMode == RenderMode.WorldSpace)
			{
				HandleWorldCanvas();
				return;
			}
			switch (m_UiScaleMode)
			{
				case ScaleMode.ConstantPixelSize:
					SetScaleFactor(m_ScaleFactor);
					break;
				case ScaleMode.ScaleWithScreenSize:
					HandleScaleWithScreenSize();
					break;
			}
		}

		/// <summary>
		/// Unity sets the scale factor to dynamicPixelsPerUnit here; this stub always sets 1.
		/// </summary>
		protected virtual void HandleWorldCanvas()
		{
			SetScaleFactor(1f);
		}

		/// <summary>Blends the width and height ratios to the reference resolution in log space by
		/// matchWidthOrHeight (0 = match width, 1 = match height).</summary>
		protected virtual void HandleScaleWithScreenSize()
		{
			// Unity blends like this only in its MatchWidthOrHeight screen match mode, taking the
			// smaller or larger ratio for Expand or Shrink; this stub always blends.
			float logWidth = (float)Math.Log(Screen.width / m_ReferenceResolution.x, 2);
			float logHeight = (float)Math.Log(Screen.height / m_ReferenceResolution.y, 2);
			float logWeighted = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
			SetScaleFactor((float)Math.Pow(2, logWeighted));
		}

		void SetScaleFactor(float scaleFactor)
		{
			if (m_Canvas == null)
				return;
			m_Canvas.scaleFactor = scaleFactor;
		}

		bool IsRootCanvas()
		{
			Transform parent = transform.parent;
			return parent == null || parent.GetComponentInParent<Canvas>() == null;
		}
	}
}
