/// <summary>
/// The panel of a pro shop item that is for sale: its purchase button.
/// </summary>
public class PurchaseCarouselItemPanel : CarouselItemPanel
{
	public CarouselPurchaseButton purchaseButton;

	public override void ConfigureWithItem(iCarouselItem item)
	{
		base.ConfigureWithItem(item);

		ProShopItem shopItem = item as ProShopItem;
		purchaseButton.ConfigureWithProduct(InAppPurchaseManager.Instance.DetailsOfProduct(shopItem.productID));
	}
}
