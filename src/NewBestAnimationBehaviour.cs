/*
 * Deactivates the animator's object when it leaves the state carrying this behaviour.
 */
using UnityEngine;

public class NewBestAnimationBehaviour : StateMachineBehaviour
{
  public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    animator.gameObject.SetActive(false);
  }
}
