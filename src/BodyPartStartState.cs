/*
 * Animator state behaviour that resets the "DirectionChanged" bool both on entering and on leaving
 * its state.
 */
using UnityEngine;

public class BodyPartStartState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("DirectionChanged", false);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("DirectionChanged", false);
    }
}
