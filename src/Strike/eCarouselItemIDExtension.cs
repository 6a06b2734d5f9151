/*
 * Decides for each carousel item whether it is shown to a profile; unlisted items are always
 * available and several listed ones never are.
 */
namespace Strike
{
    public static class eCarouselItemIDExtension
    {
        public static bool IsAvailableForProfile( this eCarouselItemID enumValue, iMainProfile profile )
        {
            iProgression progress = profile.progress;

            switch( enumValue )
            {
                case eCarouselItemID.RemoveAdverts:
                    // Shown only while the store reports the remove-adverts product as for sale.
                    return InAppPurchaseManager.Instance.IsProductForSale( ProductIDs.RemoveAds );
                case eCarouselItemID.Restore:
                    return false;
                case eCarouselItemID.ImportGameCenter:
                    return false;
                case eCarouselItemID.AccountBackUp:
                    return false;
                case eCarouselItemID.ClassicTenPinTaster:
                    return false;
                case eCarouselItemID.StrikeESportsApp:
                    // Becomes available 168 hours (7 × 24) after the profile's first login,
                    // compared against local time from DateTime.Now.
                    return System.DateTime.Now > profile.firstLoginTime.AddHours( 7 * 24 );
                case eCarouselItemID.PritelioMEApp:
                    return false;
                default:
                    return true;
            }
        }
    }
}
