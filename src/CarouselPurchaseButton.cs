/*
 * Disabled for a null or unavailable product; otherwise shows its localized price, and a press
 * buys the stored id.
 */
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Buys a store product; shows its price.
/// </summary>
public class CarouselPurchaseButton : StrikeButton
{
	public Text priceLabel;

	private string productID;

	public void ConfigureWithProduct(Product product)
	{
		productID = (product != null) ? product.definition.id : null;
		priceLabel.text = (product != null) ? product.metadata.localizedPriceString : string.Empty;
		GetComponent<Button>().interactable = (product != null && product.availableToPurchase);
	}

	public void PurchaseButtonPushed()
	{
		// The manager rejects an id that is null or not for sale.
		InAppPurchaseManager.Instance.PurchaseProduct(productID);
	}
}
