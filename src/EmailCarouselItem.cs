/*
 * Carousel item that also carries an inspector-set email address.
 */
using UnityEngine;

public class EmailCarouselItem : CarouselItem
{
	public string emailAddress;

	public string EmailAddress
	{
		get { return emailAddress; }
	}
}
