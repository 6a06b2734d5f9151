// Stand-in for the Unity engine (UnityEngine.Camera): perspective projection math, no rendering.
using System;

namespace UnityEngine
{
	// Unity conventions: world is left-handed, the camera looks along its +Z; camera space (as in
	// worldToCameraMatrix) looks along -Z with OpenGL clip space; screen origin is bottom-left.
	public class Camera : Behaviour
	{
		const string MainCameraTag = "MainCamera";

		float m_FieldOfView = 60f;
		float m_NearClipPlane = 0.3f;
		float m_FarClipPlane = 1000f;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		bool hasCustomAspect;
		float m_Aspect;

		// First enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera cam in FindObjectsOfType<Camera>())
				{
					if (cam != null && cam.isActiveAndEnabled && cam.gameObject.CompareTag(MainCameraTag))
						return cam;
				}
				return null;
			}
		}

		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		// Viewport rect, normalized to the screen.
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		// Null renders to the screen; otherwise the viewport is laid over the texture.
		public RenderTexture targetTexture { get; set; }

		void TargetSize(out float w, out float h)
		{
			if (targetTexture != null)
			{
				w = targetTexture.m_Width;
				h = targetTexture.m_Height;
			}
			else
			{
				w = Screen.width;
				h = Screen.height;
			}
		}

		// The viewport rect clipped to the target (screen or texture), in whole pixels.
		public Rect pixelRect
		{
			get
			{
				float w;
				float h;
				TargetSize(out w, out h);
				float xMin = (float)Math.Round(Mathf.Clamp01(m_Rect.xMin) * w);
				float yMin = (float)Math.Round(Mathf.Clamp01(m_Rect.yMin) * h);
				float xMax = (float)Math.Round(Mathf.Clamp01(m_Rect.xMax) * w);
				float yMax = (float)Math.Round(Mathf.Clamp01(m_Rect.yMax) * h);
				return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
			}
			set
			{
				float w;
				float h;
				TargetSize(out w, out h);
				if (w <= 0f || h <= 0f)
					return;
				m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		// Width over height of the viewport unless set.
		public float aspect
		{
			get
			{
				if (hasCustomAspect)
					return m_Aspect;
				Rect px = pixelRect;
				return px.height > 0f ? px.width / px.height : 1f;
			}
			set
			{
				m_Aspect = value;
				hasCustomAspect = true;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				return Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane);
			}
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 cameraToWorld = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * cameraToWorld.inverse;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		// Nothing is drawn.
		public void Render()
		{
		}

		// x, y in 0..1 over the viewport; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 cam = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(cam.x, cam.y, cam.z, 1f);
			float w = clip.w;
			if (w == 0f)
				w = 1e-20f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cam.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect px = pixelRect;
			return new Vector3(px.x + position.x * px.width, px.y + position.y * px.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect px = pixelRect;
			float vx = px.width != 0f ? (position.x - px.x) / px.width : 0f;
			float vy = px.height != 0f ? (position.y - px.y) / px.height : 0f;
			return new Vector3(vx, vy, position.z);
		}

		// z of the input is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 near;
			Vector3 far;
			ViewportLine(position, out near, out far);
			float nearDepth = -near.z;
			float farDepth = -far.z;
			Vector3 cam = near;
			if (farDepth != nearDepth)
				cam = Vector3.LerpUnclamped(near, far, (position.z - nearDepth) / (farDepth - nearDepth));
			return cameraToWorldMatrix.MultiplyPoint3x4(cam);
		}

		// From the near plane through the viewport point, towards the far plane.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near;
			Vector3 far;
			ViewportLine(position, out near, out far);
			Matrix4x4 toWorld = cameraToWorldMatrix;
			Vector3 origin = toWorld.MultiplyPoint3x4(near);
			Vector3 end = toWorld.MultiplyPoint3x4(far);
			return new Ray(origin, end - origin);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		// The camera-space points where the viewport point meets the near and far clip planes.
		void ViewportLine(Vector3 viewport, out Vector3 near, out Vector3 far)
		{
			Matrix4x4 inverseProjection = projectionMatrix.inverse;
			float nx = viewport.x * 2f - 1f;
			float ny = viewport.y * 2f - 1f;
			near = inverseProjection.MultiplyPoint(new Vector3(nx, ny, -1f));
			far = inverseProjection.MultiplyPoint(new Vector3(nx, ny, 1f));
		}
	}
}
