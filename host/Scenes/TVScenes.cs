// Stand-ins for the scenes of the TV build: TV_Advert, the timed advert for the TV games pack (its controller with the
// animator, whose default state shows the pack's summary and then sends SummaryDisplayed, the not-now button and the
// purchase button that it reads).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class TVScenes
	{
		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder("TV_Advert", BuildAdvert);
		}

		static void BuildAdvert()
		{
			Build.InputEventSystem();
			Transform canvas = Build.Canvas("Canvas").transform;

			TVAdvertController advert = Build.Object<TVAdvertController>("TVAdvertController", canvas);
			advert.advertAnimator = advert.gameObject.AddComponent<Animator>();
			advert.advertAnimator.AddState("tv_advert_summary", 3f, "SummaryDisplayed");
			advert.notNowButton = Build.Button("NotNowButton", advert.transform, advert, "NotNowButtonPushed", "Not Now");

			GameObject purchase = Build.Button("PurchaseButton", advert.transform, advert, "PurchaseButtonPushed");
			advert.purchaseButton = purchase.AddComponent<CarouselPurchaseButton>();
			advert.purchaseButton.priceLabel = Build.Text("PriceLabel", purchase.transform);
		}
	}
}
