/// <summary>
/// Told when an action replay that it asked for has finished playing.
/// </summary>
public interface StrikeActionReplayControllerObserver
{
	void ActionReplayPlaybackFinished(StrikeActionReplayController controller);
}
