/*
 * Relays selection and badge notifications to carousel items through Unity's SendMessage on the
 * item's GameObject. Items that are not MonoBehaviours are skipped, and a GameObject with no
 * matching method raises no error.
 */
using UnityEngine;

public static class iCarouselItemMessages
{
    public const string kOnSelectMethod = "OnSelect";
    const string kOnDeselectMethod = "OnDeselect";

    const string kShowNewBadge = "ShowNewBadge";
    const string kHideNewBadge = "HideNewBadge";

    public static void OnSelect(iCarouselItem item)
    {
        var monoItem = item as MonoBehaviour;
        if (monoItem != null) {
            monoItem.gameObject.SendMessage(kOnSelectMethod, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void OnDeselect(iCarouselItem item)
    {
        var monoItem = item as MonoBehaviour;
        if (monoItem != null) {
            monoItem.gameObject.SendMessage(kOnDeselectMethod, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Passes show as the argument, so a receiver such as CarouselItem.ShowNewBadge(bool) sets the
    /// badge's active state.
    /// </summary>
    public static void ShowNewBadge(iCarouselItem item, bool show)
    {
        var monoItem = item as MonoBehaviour;
        if (monoItem != null) {
            monoItem.gameObject.SendMessage(kShowNewBadge, show, SendMessageOptions.DontRequireReceiver);
        }
    }
}
