/// <summary>
/// How iMainProfile.SaveData ended.
/// </summary>
public enum eMainProfileSaveResult
{
	Success,
	NoChanges,
	Failure
}
