/*
 * Holds a product ID, its description and the panel shown for it.
 */
using Strike;
using UnityEngine;

public class PackDetails : MonoBehaviour
{
	public string productID;
	public string description;
	public CarouselItemPanel panel;
}
