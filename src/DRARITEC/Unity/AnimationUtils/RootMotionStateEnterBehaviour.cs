/*
 * On entering its state, sets the Animator's root motion flag to RootMotion, which defaults to
 * true.
 */
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils {
  public class RootMotionStateEnterBehaviour : StateMachineBehaviour {
    public bool RootMotion = true;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      animator.applyRootMotion = RootMotion;
    }
  }
}
