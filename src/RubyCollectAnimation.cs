/*
 * When the animator leaves the state this behaviour is attached to, the RubyItem on the same
 * object is deactivated.
 */
using UnityEngine;

public class RubyCollectAnimation : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<RubyItem>().Deactivate();
    }
}
