/// <summary>
/// How the first-person camera follows a throw; stored in PlayerPrefs as its int value.
/// </summary>
public enum eBowlAngleMode
{
	Normal,
	Follow
}
