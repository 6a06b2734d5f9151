// Stand-in for the Skillz SDK (SkillzMatchDelegate): the game's side of the Skillz app, given to
// SkillzCrossPlatform.LaunchSkillz. The app calls OnMatchWillBegin when the player starts a match and OnSkillzWillExit
// when the player leaves the app for the game.
public interface SkillzMatchDelegate
{
	void OnMatchWillBegin(SkillzSDK.Match matchInfo);

	void OnSkillzWillExit();
}
