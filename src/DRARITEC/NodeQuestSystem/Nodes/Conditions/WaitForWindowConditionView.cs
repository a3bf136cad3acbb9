/*
 * Edits a WaitForWindowCondition with two searchable popups: one for the WindowId to watch and one
 * for the WindowAction to wait for. Refresh creates either search state if it is missing and
 * updates both.
 */
using System;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.UI;
using DRARITEC.Unity;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class WaitForWindowConditionView : ConditionView<WaitForWindowCondition>
    {
        public override void Init(Condition condition)
        {
            base.Init(condition);
            Condition = condition as WaitForWindowCondition;
        }

        public override string ConditionName => "Wait For Window";
        public override string HelpUrl => "";
        public override string ConditionTooltip => "Ожидает указанного действия от окна";
        /// <summary>
        /// _sceneIdSearchState holds the search state of the WindowId popup, as its use in
        /// DrawCondition shows.
        /// </summary>
        private PopupSearchState<WindowId> _sceneIdSearchState = new PopupSearchState<WindowId>();
        private PopupSearchState<WindowAction> _windowActionSearchStates = new PopupSearchState<WindowAction>();

        public override void Refresh()
        {
            base.Refresh();
            if (_sceneIdSearchState == null)
            {
                _sceneIdSearchState = new PopupSearchState<WindowId>();
            }
            _sceneIdSearchState.UpdateState();
            
            if (_windowActionSearchStates == null)
            {
                _windowActionSearchStates = new PopupSearchState<WindowAction>();
            }
            _windowActionSearchStates.UpdateState();
        }

        public override void DrawCondition()
        {
            // Only _sceneIdSearchState is checked here; _windowActionSearchStates relies on its
            // declaration initializer or an earlier Refresh.
            if (_sceneIdSearchState == null)
            {
                Refresh();
            }
            base.DrawCondition();
            Condition.WindowId = CustomControls.PopupSearch($"Window ID: ", Condition.WindowId, _sceneIdSearchState);
            // Both condition fields are written back from the popups on every pass.
            Condition.WindowActionState = CustomControls.PopupSearch($"Action Window: ", Condition.WindowActionState, _windowActionSearchStates);
        }
    }
}
