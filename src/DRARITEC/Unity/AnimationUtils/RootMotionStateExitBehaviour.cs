/*
 * On leaving its state, sets the Animator's root motion flag to RootMotion, which defaults to
 * false.
 */
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils {
  public class RootMotionStateExitBehaviour : StateMachineBehaviour {
    public bool RootMotion;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      animator.applyRootMotion = RootMotion;
    }
  }
}
