/// <summary>
/// The kinds of action replay shown after a throw.
/// </summary>
public enum eActionReplayType
{
	Short,
	Strike,
	Spare,
	Split
}
