// Stand-in for the Mobile_ProShop scene, the pro shop: the shop controller and its carousel navigation, title,
// background and carousel buttons, one carousel with a shop item per product on sale (remove adverts and the ball packs
// of ProductIDs, each with its old product id), the sold-out placeholder, a purchase panel per item with its purchase
// button and price label, the sold panel, the restore button and the back button.
using Strike;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class ProShopScene
	{
		/// <summary>The shop items: object name, product id, and the id of the older product that also counts as owned.</summary>
		static readonly string[,] items =
		{
			{ "RemoveAdverts", ProductIDs.RemoveAds, null },
			{ "CasinoBallPack", ProductIDs.Casino_BallPack, ProductIDs.Casino_OldBallPack },
			{ "PetsBallPack", ProductIDs.Pets_BallPack, ProductIDs.Pets_OldBallPack },
			{ "PlanetsBallPack", ProductIDs.Planets_BallPack, ProductIDs.Planets_OldBallPack },
			{ "ProBallPack", ProductIDs.Pro_BallPack, ProductIDs.Pro_OldBallPack },
			{ "RacingBallPack", ProductIDs.Racing_BallPack, ProductIDs.Racing_OldBallPack },
			{ "RetroToysBallPack", ProductIDs.RetroToy_BallPack, ProductIDs.RetroToy_OldBallPack },
			{ "SportsBallPack", ProductIDs.Sports_BallPack, ProductIDs.Sports_OldBallPack },
			{ "ToolsBallPack", ProductIDs.Tools_BallPack, ProductIDs.Tools_OldBallPack },
			{ "VideoGamesBallPack", ProductIDs.VideoGames_BallPack, ProductIDs.VideoGames_OldBallPack },
			{ "WeaponsBallPack", ProductIDs.Weapons_BallPack, null },
		};

		public static void Build()
		{
			Scenes.Build.InputEventSystem();
			Transform canvas = Scenes.Build.Canvas("Canvas").transform;
			canvas.gameObject.AddComponent<CanvasScaler>();
			canvas.gameObject.AddComponent<CanvasScaleAdjuster>();

			GameObject root = Scenes.Build.Object("ProShopController");
			CarouselNavController nav = root.AddComponent<CarouselNavController>();
			ProShopController controller = root.AddComponent<ProShopController>();

			controller.background = Scenes.Build.Object<TiledBackground>("Background", canvas);
			controller.title = CarouselScene.Title(canvas);
			// The carousel's back is shown only with a folder open, which the shop's single carousel never has.
			controller.carouselUI = CarouselScene.Navigation(canvas, nav, "CarouselBackButton");

			Scenes.Build.Button("BackButton", canvas, controller, "BackButtonPushed", "Back");
			RestorePurchasesButton restore = Scenes.Build.Object<RestorePurchasesButton>("RestoreButton", canvas);
			restore.gameObject.AddComponent<Button>().onClick.AddPersistentListener(restore, "RestorePurchasesButtonPushed");
			Scenes.Build.Text("RestoreButtonLabel", restore.transform, "Restore Purchases");

			GameObject carouselObject = Scenes.Build.Object("ProShopCarousel");
			carouselObject.AddComponent<TiledBackgroundConfig>();
			Animator animator = carouselObject.AddComponent<Animator>();
			foreach (string state in new[] { "carousel_in_focus", "carousel_unhiding", "carousel_deselecting" })
				animator.AddState(state, 0.3f, "AnimControllerEvent_InFocus");
			foreach (string state in new[] { "carousel_out_of_view", "carousel_selecting", "carousel_hiding" })
				animator.AddState(state, 0.3f, "AnimControllerEvent_OutOfView");
			Carousel carousel = carouselObject.AddComponent<Carousel>();
			nav.carousels = new[] { carousel };

			CarouselItemPanel soldPanel = Scenes.Build.Object<CarouselItemPanel>("SoldPanel", canvas);
			Scenes.Build.Text("SoldLabel", soldPanel.transform, "Sold");
			for (int i = 0; i < items.GetLength(0); i++)
				Item(carousel.transform, canvas, items[i, 0], items[i, 1], items[i, 2], soldPanel);

			CarouselItem soldOut = Scenes.Build.Object<CarouselItem>("SoldOut", carousel.transform);
			soldOut.gameObject.AddComponent<CarouselItemUI>();
			soldOut.title = "Sold Out";
			controller.soldOutItem = soldOut;
		}

		static void Item(Transform carousel, Transform canvas, string name, string productID, string oldProductID, CarouselItemPanel soldPanel)
		{
			ProShopItem item = Scenes.Build.Object<ProShopItem>(name, carousel);
			item.gameObject.AddComponent<CarouselItemUI>();
			item.productID = productID;
			item.oldProductID = oldProductID;
			item.soldObject = Scenes.Build.Object(name + "Sold", item.transform);
			item.soldPanel = soldPanel;

			item.purchaseItemPanel = Scenes.Build.Object<PurchaseCarouselItemPanel>(name + "PurchasePanel", canvas);
			Button button = Scenes.Build.Object<Button>(name + "PurchaseButton", item.purchaseItemPanel.transform);
			item.purchaseItemPanel.defaultButton = button.gameObject;
			CarouselPurchaseButton purchase = button.gameObject.AddComponent<CarouselPurchaseButton>();
			purchase.priceLabel = Scenes.Build.Text(name + "PriceLabel", button.transform);
			button.onClick.AddPersistentListener(purchase, "PurchaseButtonPushed");
			item.purchaseItemPanel.purchaseButton = purchase;
		}
	}
}
