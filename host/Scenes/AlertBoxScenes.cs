// Stand-ins for the UIObject_*AlertBox scenes: one root holding the alert box script, its background, contents,
// labels and buttons. A button calls ButtonPushed with its index, as the prefab's buttons do.
using UnityEngine;

namespace Host.Scenes
{
	public static class AlertBoxScenes
	{
		public static void BuildPrivacyPolicy()
		{
			GameObject root = Build.Canvas("PrivacyPolicyAlertBox");
			StandardAlertBox box = root.AddComponent<StandardAlertBox>();
			box.background = Build.Object("Background", root.transform);
			box.background.AddComponent<CanvasGroup>();
			box.contents = Build.Object("Contents", root.transform);
			box.bodyLabel = Build.Text("BodyLabel", box.contents.transform);
			box.cancelButton = Build.Button("OKButton", box.contents.transform, box, "ButtonPushed", "OK", 0);
			box.defaultButton = box.cancelButton;
		}
	}
}
