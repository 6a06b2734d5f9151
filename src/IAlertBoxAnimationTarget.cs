using UnityEngine;

/// <summary>
/// An alert box that AlertBoxAnimator can show and hide.
/// </summary>
public interface IAlertBoxAnimationTarget
{
	GameObject ScriptGameObject { get; }
	GameObject Background { get; }
	GameObject Contents { get; }
	GameObject DefaultButton { get; }
}
