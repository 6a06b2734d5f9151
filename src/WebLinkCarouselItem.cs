/*
 * Carousel item that holds a web link set in the inspector and returns it through WebLink().
 */
using Strike;
using UnityEngine;

public class WebLinkCarouselItem : CarouselItem
{
	public string webLink;

	public string WebLink()
	{
		return webLink;
	}
}
