using UnityEngine;

/// <summary>
/// Marks a mesh to be drawn as a flat silhouette in place of its own renderer while its item is locked.
/// </summary>
public class SilhouetteRenderer : MonoBehaviour
{
}
