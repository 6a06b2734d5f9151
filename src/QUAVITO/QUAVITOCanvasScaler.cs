using UnityEngine;
using UnityEngine.UI;

namespace QUAVITO
{
  [ExecuteInEditMode]
  [DisallowMultipleComponent]
  [RequireComponent(typeof(Canvas))]
  public class QUAVITOCanvasScaler : CanvasScaler
  {
    Canvas canvas;
    public float planeDist = 50f;

    Camera configuredCam;
    Rect configuredCamRect;    
    Matrix4x4 configureProjMatrix;

    public event System.Action OnCanvasScalerMadeChanges;

    /// <summary>
    /// Clearing the stored camera forces the next world-canvas pass to recompute instead of
    /// returning early.
    /// </summary>
    protected override void HandleScaleWithScreenSize()
    {
      // Allow the base scaler to do the work we want to use (which is identical for both types)
      base.HandleScaleWithScreenSize();

      // CanvasScaler implementation for constant screen size doesn't have any way to 
      // update the anchor point for UI positioning without a forced reconfiguration,
      // which we do here rather than mainting a copy of the base class.
      SetConfiguredCamera(null);
    }

    protected override void HandleWorldCanvas()
    {
      if (canvas == null)
      {
        canvas = GetComponent<Canvas>();
      }

      Camera worldCamera = canvas.worldCamera;
      // Without a world camera the transform is left untouched.
      if (worldCamera == null)
        return;

      // First caller to set world positioning of UI objects will win -- this
      // is not expected to change and shouldn't require continual recalcs.
      if (IsConfiguredForCamera(worldCamera))
      {
        return;
      }

      float scaleFactor;
      float referenceSize = m_ReferenceResolution.x;
      // Canvas height follows the camera aspect. For example, a 1080 reference width at 16:9 gives
      // a height of about 607.5.
      float physicalSize = referenceSize / worldCamera.aspect;

      // Set the size and scale of the rect transform.
      RectTransform rectTransform = GetComponent<RectTransform>();
      rectTransform.position = Vector3.zero;
      rectTransform.localScale = Vector3.one;
      rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, referenceSize);
      rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, physicalSize);

      // Now do math to determine the scale factor that matches the desired width.
      // This work is performed on the camera's Z plane to determine what width 
      // the canvas should be.
      Vector3 worldSpaceMin = worldCamera.ViewportToWorldPoint(new Vector3(0, 0, planeDist));
      Vector3 worldSpaceMax = worldCamera.ViewportToWorldPoint(new Vector3(1, 1, planeDist));

      // World units per canvas unit. For example, 20 world units over 1080 gives about 0.0185.
      // Using one uniform factor keeps the proportions.
      scaleFactor = (worldSpaceMax.x - worldSpaceMin.x) / referenceSize;

      // Now we can set the local scale and final world position.
      rectTransform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
      rectTransform.position = worldCamera.ViewportToWorldPoint(new Vector3(.5f, .5f, planeDist));
      rectTransform.rotation = Quaternion.identity;

      // Remember what we've configured to avoid repeating work.
      SetConfiguredCamera(worldCamera);

      // Raised only after an actual recompute, never on the early-return paths.
      if (OnCanvasScalerMadeChanges != null)
      {
        OnCanvasScalerMadeChanges();
      }
    }

    //
    // Private Methods
    //
    bool IsConfiguredForCamera(Camera cam)
    {
      if (cam != configuredCam)
        return false;

      if (cam.rect != configuredCamRect)
        return false;

      if (cam.projectionMatrix != configureProjMatrix)
        return false;

      return true;
    }

    /// <summary>
    /// Null clears the stored state. A zero matrix never equals a camera projection, so the next
    /// check fails.
    /// </summary>
    void SetConfiguredCamera(Camera cam)
    {
      if (cam != null)
      {
        configuredCam = cam;
        configuredCamRect = cam.rect;
        configureProjMatrix = cam.projectionMatrix;
      }
      else
      {
        configuredCam = null;
        configuredCamRect = Rect.zero;
        configureProjMatrix = Matrix4x4.zero;
      }
    }
  }
}
