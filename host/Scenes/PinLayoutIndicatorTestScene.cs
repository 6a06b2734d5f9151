// Stand-in for the PinLayoutIndicator_Test scene: 6 standard and 10 Mega Lane pin layout indicators, and the pin icon
// that they copy (a number label on an image), kept under an inactive holder as a prefab would be.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class PinLayoutIndicatorTestScene
	{
		public static void Build()
		{
			Transform canvas = Scenes.Build.Canvas("Canvas").transform;
			GameObject prefabs = Scenes.Build.Object("Prefabs");
			GameObject pinIcon = Scenes.Build.Object<Image>("PinIcon", prefabs.transform).gameObject;
			Scenes.Build.Text("Number", pinIcon.transform);
			prefabs.SetActive(false);

			PinLayoutIndicator_Test test = Scenes.Build.Object<PinLayoutIndicator_Test>("PinLayoutIndicator_Test", canvas);
			test.stdPinLayouts = Indicators("Standard", 6, canvas, pinIcon);
			test.megaLanePinLayouts = Indicators("MegaLane", 10, canvas, pinIcon);
		}

		static PinLayoutIndicator[] Indicators(string name, int count, Transform canvas, GameObject pinIcon)
		{
			PinLayoutIndicator[] indicators = new PinLayoutIndicator[count];
			for (int i = 0; i < count; i++)
			{
				indicators[i] = Scenes.Build.Object<Image>(name + (i + 1), canvas).gameObject.AddComponent<PinLayoutIndicator>();
				indicators[i].pinIconPrefab = pinIcon;
			}
			return indicators;
		}
	}
}
