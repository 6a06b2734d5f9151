using System;

/// <summary>
/// The profile of the player holding the device, offline or online; ProfileManager.mainProfile.
/// </summary>
public interface iMainProfile : iOnlineProfile
{
	iProgression progress { get; }

	void SaveData(Action<eMainProfileSaveResult> completion = null, int retryCount = 3);
}
