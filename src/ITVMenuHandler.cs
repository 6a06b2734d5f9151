using UnityEngine.EventSystems;

/// <summary>
/// Receives the TV remote's menu button (sent up the hierarchy by TV_InputModule).
/// </summary>
public interface ITVMenuHandler : IEventSystemHandler
{
	void OnTVMenu(BaseEventData eventData);
}

/// <summary>
/// Receives the TV remote's play/pause button.
/// </summary>
public interface ITVPlayPauseHandler : IEventSystemHandler
{
	void OnTVPlayPause(BaseEventData eventData);
}
