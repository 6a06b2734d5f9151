using Strike;

/// <summary>
/// Any bowler that can take part in a match: the main profile, a local player, a CPU opponent, an
/// online opponent or a Skillz player.
/// </summary>
public interface iProfile
{
	string displayName { get; }
	eBallID[] ballIDs { get; set; }
}
