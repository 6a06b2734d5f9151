// Stand-in for the Mobile_UIObject_ProfileNameAlertBox scene (the lobby's edit-profile box): one root holding the
// ProfileNameAlertBox script, its background (with the CanvasGroup the animator fades), its contents, the title and the
// "touch to edit" subtitle, the display name field with its error label, and the edit, save and cancel buttons. The
// field's value-changed event runs ValidateInputField and ConfigureSaveButton (the name is filtered as it is typed and
// Save is enabled from 3 characters); its end-edit event runs OnEndEdit.
using Strike;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class ProfileScenes
	{
		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_ProfileNameAlertBox.GetStringValue(), BuildProfileName);
		}

		public static void BuildProfileName()
		{
			GameObject root = Build.Canvas("ProfileNameAlertBox");
			ProfileNameAlertBox box = root.AddComponent<ProfileNameAlertBox>();
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
			box.titleLabel = Build.Text("ProfileNameTitleLabel", box.contents.transform, "Enter Player Name");
			box.subTitleLabel = Build.Text("ProfileNameSubTitleLabel", box.contents.transform, "Touch to edit");

			box.displayNameInputField = Build.Object<InputField>("DisplayNameInputField", box.contents.transform);
			box.displayNameInputField.onValueChanged.AddPersistentListener(box, "ValidateInputField");
			box.displayNameInputField.onValueChanged.AddPersistentListener(box, "ConfigureSaveButton");
			box.displayNameInputField.onEndEdit.AddPersistentListener(box, "OnEndEdit");
			box.displayNameErrorLabel = Build.Text("DisplayNameErrorLabel", box.contents.transform);

			box.editButton = Build.Button("ProfileNameEditButton", box.contents.transform, box, "EditButtonPushed", "Edit").GetComponent<Button>();
			box.saveButton = Build.Button("ProfileNameSaveButton", box.contents.transform, box, "SaveButtonPushed", "Save").GetComponent<Button>();
			box.cancelButton = Build.Button("ProfileNameCancelButton", box.contents.transform, box, "CancelButtonPushed", "Cancel").GetComponent<Button>();
		}
	}
}
