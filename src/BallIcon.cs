using Strike;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ball icon.
/// </summary>
public class BallIcon : MonoBehaviour 
{
	public Text nameLabel;


	/// <summary>
	/// Configures with profile.
	/// </summary>
	public void ConfigureWithProfile(iProfile profile)
	{
		// Uses only the first ball ID; the profile must hold at least one.
		ConfigureWithBallID(profile.ballIDs[0]);
	}

	/// <summary>
	/// Configures with ball ID.
	/// </summary>
	public void ConfigureWithBallID(Strike.eBallID ballID)
	{
		Strike.BallConfig ballConfig = ballID.LoadConfig();

		Image imageView = GetComponent<Image>();
		imageView.sprite = ballConfig.icon;

		// The name label is optional, so icon-only layouts leave it unset.
		if (nameLabel != null)
            nameLabel.text = ballConfig.title;
	}
}
