using Strike;

/// <summary>
/// The how-to-play tutorial, a scene of its own.
/// </summary>
public static class HowToPlayTutorial
{
	public static void Play()
	{
		SceneFader.FadeOutAndLoadScene(eSceneID.HowToPlay);
	}
}
