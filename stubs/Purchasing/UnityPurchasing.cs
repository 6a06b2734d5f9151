// Stand-in for Unity IAP (UnityEngine.Purchasing.UnityPurchasing): initialization against a stand-in store that needs
// no network. Initialization completes on a later frame with every configured product for sale and without a receipt
// unless a test set it purchased (StandIn.StandInStore). InitiatePurchase answers on a later frame: through
// ProcessPurchase for a product a test set purchased, otherwise OnPurchaseFailed with PaymentDeclined.
using UnityEngine.Purchasing.StandIn;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			string[] ids = builder.ProductIds.ToArray();
			Engine.Post(() =>
			{
				if (ids.Length == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				Product[] products = new Product[ids.Length];
				for (int i = 0; i < ids.Length; i++)
					products[i] = new Product(ids[i]);
				listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
			});
		}

		class ExtensionProvider : IExtensionProvider
		{
		}

		class StoreController : IStoreController
		{
			readonly IStoreListener listener;
			string purchaseInProgress;

			public ProductCollection products { get; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null || !product.availableToPurchase)
				{
					Debug.Log("Purchase stand-in: " + productId + " is not a product of this store");
					Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
					return;
				}
				if (purchaseInProgress != null)
				{
					Debug.Log("Purchase stand-in: " + productId + " not bought, the purchase of " + purchaseInProgress + " is still in progress");
					Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
					return;
				}

				purchaseInProgress = productId;
				Debug.Log("Purchase stand-in: purchase of " + productId + " requested");
				Engine.Post(() =>
				{
					purchaseInProgress = null;
					if (StandInStore.IsPurchased(productId))
						listener.ProcessPurchase(new PurchaseEventArgs(product));
					else
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				});
			}
		}
	}
}
