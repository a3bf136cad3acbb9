/*
 * Raises WinStateExited each time the attached animator state exits, and does nothing if nothing
 * is subscribed.
 */
using System;
using UnityEngine;

public class WinAnimationBehaviour : StateMachineBehaviour
{
    public event Action WinStateExited;
    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        WinStateExited?.Invoke();
    }
}
