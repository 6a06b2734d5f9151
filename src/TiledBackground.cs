using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's background, tiled with the tile of the carousel in focus.
/// </summary>
[RequireComponent(typeof(Image))]
public class TiledBackground : MonoBehaviour
{
	public void Configure(TiledBackgroundConfig config)
	{
		if (config != null)
		{
			GetComponent<Image>().sprite = config.tile;
		}
	}
}
