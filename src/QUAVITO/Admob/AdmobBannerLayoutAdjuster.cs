/*
 * Shrinks a stretched UI rectangle so it stays clear of the banner ad. Layout runs once in Start
 * and again whenever the controller reports a banner change while the component is enabled. Each
 * pass first resets the rectangle to fill its parent. If the banner is on and placed, it then
 * insets the top or bottom edge by the banner height, converted from pixels into canvas units.
 */
using UnityEngine;

namespace QUAVITO.Admob {
	public class AdmobBannerLayoutAdjuster : MonoBehaviour {
	
		/// <summary>
		/// OnEnable runs before Start, so banner events that arrive earlier are ignored until the
		/// first layout has run.
		/// </summary>
		bool isStarted;

		void Start () {
			Layout ();
			isStarted = true;
		}

		void OnEnable () {
			AdmobController.OnAdmobBannerStateChanged += OnAdmobBannerStateChanged;
		}

		void OnDisable () {
			AdmobController.OnAdmobBannerStateChanged -= OnAdmobBannerStateChanged;
		}

		void Layout () {
			RectTransform me = GetComponent<RectTransform> ();
			eAdmobBannerPlacement placement = AdmobController.Instance.BannerPlacement;

            // Resetting to full-parent stretch lets a hidden or disabled banner restore the whole
            // area, and stops repeated layouts from stacking their insets.
            me.anchorMin = Vector2.zero;
            me.anchorMax = Vector2.one;
            me.offsetMin = Vector2.zero;
            me.offsetMax = Vector2.zero;

            if (!AdmobController.Instance.IsBannerAdsEnabled || placement == eAdmobBannerPlacement.Hidden) {
                AdmobController.AdmobDebugLog (LogType.Log, "LayoutForAdmobBanner - banner ads enabled = " +
                                                AdmobController.Instance.IsBannerAdsEnabled + ", placement = " + placement);
                return;
            }

			Canvas myCanvas = GetComponentInParent<Canvas>();

			if (myCanvas.renderMode != RenderMode.ScreenSpaceCamera && myCanvas.renderMode != RenderMode.ScreenSpaceOverlay) {
				AdmobController.AdmobDebugLog (LogType.Warning, "AdmobCanvasAduster only suitable for RenderMode.ScreenSpaceOverlay && RenderMode.ScreenSpaceCamera");
				return;
			}

			RectTransform parentRect = GetComponentInParent<RectTransform> ();
			Rect parentDimensions = parentRect.rect;
            
            // A 100-pixel banner on a canvas with scale factor 2 gives 50 units; Ceil rounds
            // fractional results up so the banner is never covered.
            float safeArea = Mathf.Ceil (AdmobController.Instance.BannerPixelSize ().y / myCanvas.scaleFactor);

            switch (placement) {
            case eAdmobBannerPlacement.Top:
                me.offsetMax = new Vector2 (0, -safeArea);
                break;

            case eAdmobBannerPlacement.Bottom:
                me.offsetMin = new Vector2 (0, safeArea);
                break;

            case eAdmobBannerPlacement.Hidden:
                break;
            }
        }

		void OnAdmobBannerStateChanged () {
			AdmobController.AdmobDebugLog (LogType.Log, "OnAdmobBannerStateChanged, isStarted = " + isStarted);

			if (!isStarted)
				return;

			Layout ();
		}
	}
}
