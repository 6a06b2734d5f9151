using UnityEngine;

/// <summary>
/// The version text shown on the title screens.
/// </summary>
public static class VersionDetails
{
	public static string Description()
	{
		return "Version " + Application.version + " (" + Application.platform + ")";
	}
}
