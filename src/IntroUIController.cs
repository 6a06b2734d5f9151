using UnityEngine.UI;

/// <summary>
/// The UI shown over the intro camera before a game: the match's title.
/// </summary>
public class IntroUIController : StrikeUIController
{
	public Text titleLabel;

	public virtual void Configure(MatchState matchState)
	{
		if (titleLabel != null)
		{
			titleLabel.text = matchState.title;
		}
	}
}
