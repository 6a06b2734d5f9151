using UnityEngine;

/// <summary>
/// An item whose icon is shown as a silhouette while it is locked.
/// </summary>
public interface iIconLockDelegate
{
	bool IsItemLocked();
	GameObject IconRootObject { get; }
	GameObject LockedStarsObject { get; }
	string LockedDescription { get; }
}
