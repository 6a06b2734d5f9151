/*
 * Walks the lobby's Player Card pages to the name box and sets a first display name, then tries to
 * change it to a refused word. It checks the box title, the saved name, the card label and the
 * online-play notice at each step. EnterNameAndSave fills the field and taps Save, and every step
 * waits for the boxes to animate.
 */
using QUAVITO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ProfileNameTests
	{
		/// <summary>
		/// The named object must exist and carry a Text component, or the lookup fails the test.
		/// </summary>
		static string TextOf(string name)
		{
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		/// <summary>Types the name into the box's field (the on-screen keyboard is open) and taps Save.</summary>
		static void EnterNameAndSave(GameRun run, string name)
		{
			InputField field = GameObject.Find("DisplayNameInputField").GetComponent<InputField>();
			// The text is set on the field directly instead of through key presses.
			field.text = name;
			// The short wait lets the Save button's interactable state catch up before it is
			// asserted.
			run.Wait(0.1f);
			Assert.True(GameObject.Find("ProfileNameSaveButton").GetComponent<Button>().interactable);
			run.Tap("ProfileNameSaveButton");
			run.Wait(1.5f);
		}

		[Fact]
		public void ThePlayerCardSetsTheDisplayNameAndRefusesABadWord()
		{
			using (GameRun run = LobbyTests.Lobby())
			{
				PlayFabMainProfile profile = Assert.IsType<PlayFabMainProfile>(ProfileManager.mainProfile);
				// A fresh lobby profile has no display name, so the box opens with the Enter title
				// rather than Edit.
				Assert.False(profile.IsDisplayNameSetForOnlinePlay);

				// Two Next taps page the lobby over to the Player Card.
				run.Tap("NextButton");
				run.Wait(1f);
				run.Tap("NextButton");
				run.Wait(1f);
				Assert.Equal("Player Card", TextOf("TitleLabel"));

				run.Tap("EditProfileButton");
				run.Wait(1.5f);
				Assert.NotNull(GameObject.Find("ProfileNameAlertBox"));
				Assert.Equal("Enter Player Name", TextOf("ProfileNameTitleLabel"));

				EnterNameAndSave(run, "STRIKER99");
				Assert.Null(GameObject.Find("ProfileNameAlertBox"));
				Assert.True(profile.IsDisplayNameSetForOnlinePlay);
				Assert.Equal("STRIKER99", profile.displayName);
				Assert.Equal("STRIKER99", TextOf("DisplayNameLabel"));

				// Setting the first name also raises a simple alert announcing online play, which
				// must be dismissed before editing again.
				GameObject simple = GameObject.Find("SimpleAlertBox");
				Assert.NotNull(simple);
				Assert.Contains(simple.GetComponentsInChildren<Text>(), label => label.text == "Online Play Now Available");
				run.Tap("SimpleCancelButton");
				run.Wait(1.5f);

				run.Tap("EditProfileButton");
				run.Wait(1.5f);
				Assert.Equal("Edit Player Name", TextOf("ProfileNameTitleLabel"));
				// A refused name keeps the box open with its error label, and leaves both the
				// profile and the card label unchanged.
				EnterNameAndSave(run, "BIGTWAT");
				Assert.NotNull(GameObject.Find("ProfileNameAlertBox"));
				Assert.Equal("Invalid name\nPlease choose another name", TextOf("DisplayNameErrorLabel"));
				Assert.Equal("STRIKER99", profile.displayName);
				Assert.Equal("STRIKER99", TextOf("DisplayNameLabel"));

				// Cancelling closes the box and keeps the last accepted name.
				run.Tap("ProfileNameCancelButton");
				run.Wait(1.5f);
				Assert.Null(GameObject.Find("ProfileNameAlertBox"));
				Assert.Equal("STRIKER99", profile.displayName);
			}
		}
	}
}
