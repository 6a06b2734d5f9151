/*
 * Gives every active object tagged "Dummy Pin" the same shared material, with no per-pin copies.
 */
using UnityEngine;

public class DummyPin : MonoBehaviour 
{
    public static void SetStandardPinMaterial(Material material)
    {
        var pins = GameObject.FindGameObjectsWithTag("Dummy Pin");

        foreach (var pin in pins)
        {
            var pinRenderer = pin.GetComponent<Renderer>();

            pinRenderer.sharedMaterial = material;
        }
    }
}
