/// <summary>
/// The camera that watches the pins during a strike's action replay.
/// </summary>
public class StrikeActionReplayCamera : StrikeCamera
{
}
