using UnityEngine;

/// <summary>
/// The background tile that a carousel shows behind it.
/// </summary>
public class TiledBackgroundConfig : MonoBehaviour
{
	public Sprite tile;
}
