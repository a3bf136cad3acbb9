/*
 * Turns the UI controller's four window events into one WindowAction each and fires the condition
 * when the configured window performs the configured action. Subscribe and Unsubscribe touch the
 * same four events, so pausing leaves no handler attached.
 */
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.UI;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met when the UI controller reports the window doing the action.
    /// </summary>
    public class WaitForWindowConditionController : BaseConditionController
    {
        [Dependency]
        public BaseUIController UiController { get; set; }

        private WaitForWindowCondition Data => (WaitForWindowCondition)Condition;

        public override void Subscribe()
        {
            UiController.WindowOpened += OnOpened;
            UiController.WindowClosed += OnClosed;
            UiController.WindowHided += OnHided;
            UiController.WindowBlocked += OnBlocked;
        }

        public override void Unsubscribe()
        {
            UiController.WindowOpened -= OnOpened;
            UiController.WindowClosed -= OnClosed;
            UiController.WindowHided -= OnHided;
            UiController.WindowBlocked -= OnBlocked;
        }

        private void OnOpened(BaseWindow window)
        {
            Check(window, WindowAction.Open);
        }

        private void OnClosed(BaseWindow window)
        {
            Check(window, WindowAction.Close);
        }

        /// <summary>
        /// The hide event carries a flag, so this one event covers both Hide and Unhide; Block and
        /// Unblock are split the same way below.
        /// </summary>
        private void OnHided(BaseWindow window, bool isHided)
        {
            Check(window, isHided ? WindowAction.Hide : WindowAction.Unhide);
        }

        private void OnBlocked(BaseWindow window, bool isBlocked)
        {
            Check(window, isBlocked ? WindowAction.Block : WindowAction.Unblock);
        }

        private void Check(BaseWindow window, WindowAction action)
        {
            // Both the window id and the action must match; e.g. opening the right window while
            // Close is expected does nothing.
            if (window.WindowId == Data.WindowId && action == Data.WindowActionState)
                OnConditionFullfilled();
        }
    }
}
