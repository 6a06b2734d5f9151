/*
 * Deactivates the animated game object as soon as the animator leaves the state holding this
 * behaviour.
 */
using UnityEngine;

public class AchievementBehaviour : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
