/*
 * Edits a SelectEntityIdCondition through one searchable EntityIDs popup. The search state is
 * built on first use: DrawCondition calls Refresh when the state is missing, and Refresh creates
 * it once and updates it on every call.
 */
using System;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.Unity;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class SelectEntityIdConditionView : ConditionView<SelectEntityIdCondition>
    {
        public override void Init(Condition condition)
        {
            base.Init(condition);
            Condition = condition as SelectEntityIdCondition;
        }

        public override string ConditionName => "Select EntityId";
        public override string HelpUrl => "";
        public override string ConditionTooltip => "Выбор локации";
        
        private PopupSearchState<EntitySystem.EntityIDs> _entityIdSearchState;

        public override void Refresh()
        {
            base.Refresh();
            if (_entityIdSearchState == null)
            {
                _entityIdSearchState = new PopupSearchState<EntitySystem.EntityIDs>();
            }
            _entityIdSearchState.UpdateState();
        }

        public override void DrawCondition()
        {
            if (_entityIdSearchState == null)
            {
                Refresh();
            }
            base.DrawCondition();
            // The popup's result is written back to EntityId on every pass, so the condition
            // tracks the popup's current choice.
            Condition.EntityId = CustomControls.PopupSearch($"Entity ID:", Condition.EntityId, _entityIdSearchState);
        }
    }
}
