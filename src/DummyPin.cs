using UnityEngine;

public class DummyPin : MonoBehaviour 
{
    /// <summary>
    /// Applies one shared material to every object tagged "Dummy Pin"; each needs a Renderer.
    /// </summary>
    public static void SetStandardPinMaterial(Material material)
    {
        var pins = GameObject.FindGameObjectsWithTag("Dummy Pin");

        foreach (var p in pins)
        {
            var pinRenderer = p.GetComponent<Renderer>();

            pinRenderer.sharedMaterial = material;
        }
    }
}
