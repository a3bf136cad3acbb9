/*
 * Wraps a UI button, its label, icon and animator, and tracks whether it is shown or hidden.
 * Callers fire animator triggers through SetAnimatorParameter. The animation clips report back
 * through ReportFromAnimation, which updates State. Code that drives these buttons waits on State,
 * so the clips must raise those events for the waits to finish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI.Dialog
{
    public class AnimatedButton : MonoBehaviour
    {
        public Button Button;
        public Text Text;
        public Image Image;
        public Animator Animator;
        public AnimatedButtonState State { get; set; }

        public void OnClick(Action<AnimatedButton> callback)
        {
            // Each call replaces the earlier listeners, so one click invokes the callback once.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(() => callback?.Invoke(this));
        }

        /// <summary>
        /// Called by animation events; any event other than ShowEnd or HideEnd leaves State
        /// unchanged.
        /// </summary>
        public void ReportFromAnimation(AnimationEvent message)
        {
            switch (message)
            {
                case AnimationEvent.ShowEnd:
                    State = AnimatedButtonState.Visible;
                    break;
                case AnimationEvent.HideEnd:
                    State = AnimatedButtonState.Hiden;
                    gameObject.SetActive(false);
                    break;
            }
        }

        public void SetAnimatorParameter(AnimatorParameter param)
        {
            if (param == AnimatorParameter.Show)
            {
                // The object is activated before the trigger, since Hide deactivates it at HideEnd
                // and an inactive animator would not play Show.
                gameObject.SetActive(true);
            }
            // The trigger name is the enum member's name, so the animator's trigger parameters
            // must be spelled exactly like the AnimatorParameter members.
            Animator.SetTrigger(param.ToString());
        }

        public void Test()
        {
            Debug.Log("HUI");
        }
    }
}
