/*
 * Shop carousel entry for one in-app product. At Awake it looks up the product's store details and
 * builds its title and description from the store metadata. It shows the sold panel or the
 * purchase panel according to whether soldObject is active, which ConfigureSoldStatus sets.
 */
using Strike;
using UnityEngine;

public class ProShopItem : MonoBehaviour, iCarouselItem
{
	public GameObject soldObject;
	public string productID;
	public string oldProductID;		// Need to include this as the old ball packs were including the name of the ball in the title

	public PurchaseCarouselItemPanel purchaseItemPanel;
	public CarouselItemPanel soldPanel;
	
	private UnityEngine.Purchasing.Product product;

	//
	// MonoBehaviour
	//
	void Awake()
	{
		// If this yields null, Title and Description return empty strings.
		product = InAppPurchaseManager.Instance.DetailsOfProduct(productID);
	}

	public void ConfigureSoldStatus(bool isSold)
	{
		soldObject.SetActive(isSold);
	}

	//
	// iCarouselItem
	//
	public eCarouselItemID ItemID
	{
		get
		{
			return eCarouselItemID.UNKNOWN;
		}
	}

	public string Title
	{
		get
		{
			if (product != null)
			{
				string title = product.metadata.localizedTitle;
				// For ball packs, e.g. "Hamster Ball Pack" becomes "Hamster"; " Ball Pack" is
				// removed before " Pack" so no stray " Ball" is left.
				if (ProductIDs.BallPacks.Contains(productID))
				{
					title = title.Replace(" Ball Pack", string.Empty);
					title = title.Replace(" Pack", string.Empty);
				}
				title = title.Replace(" (Strike! Ten Pin Bowling)", string.Empty);

				return title;
			}
			return string.Empty;
		}
	}

	public string SubTitle
	{
		get
		{
			if (ProductIDs.BallPacks.Contains(productID))
			{
				return "Ball Pack";
			}
			return string.Empty;
		}
	}

	public string Description
	{
		get
		{
			if (product != null)
			{
				return product.metadata.localizedDescription;
			}
			return string.Empty;
		}
	}

	public CarouselItemPanel Panel
	{
		get
		{
			// Sold state is read from soldObject's own active flag, so it must be set through
			// ConfigureSoldStatus before the panel is asked for.
			if (soldObject.activeSelf)
			{
				return soldPanel;
			}

			return purchaseItemPanel;
		}
	}

	public CarouselItemPanel SelectPanel
	{
		get
		{
			return null;
		}
	}
}
