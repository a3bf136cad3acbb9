/*
 * Edits a condition that waits for a character to reach a target, given either as a specific
 * entity ID or as an entity type. Refresh builds both search states on demand, DrawCondition calls
 * it if either one is missing, and then the two popups are drawn one after the other.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.Unity;
using JetBrains.Annotations;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class GoToEntityConditionView : ConditionView<GoToEntityCondition>
    {
	    private PopupSearchState<EntityType> _targetEntityType;
	    private PopupSearchState<EntityIDs> _targetEntity;

        public override string ConditionName => "Go To Entity";

        public override string ConditionTooltip => $"Ожидает переход персонажа к указаной сущности. Если сущность {EntityIDs.None}, то к типу";

        public override string HelpUrl => "";
        
        public override void Init(Condition condition)
        {
            base.Init(condition);
            
            Condition = condition as GoToEntityCondition;
        }
        
        public override void Refresh()
        {
	        base.Refresh();
	        
	        if (_targetEntityType == null)
		        _targetEntityType = new PopupSearchState<EntityType>();
	        
	        if (_targetEntity == null)
		        _targetEntity = new PopupSearchState<EntityIDs>();
	        
	        _targetEntityType.UpdateState();
	        _targetEntity.UpdateState();
        }
        
        public override void DrawCondition()
        {
            base.DrawCondition();

            if (_targetEntityType == null || _targetEntity == null)
	            Refresh();

            // This view does not enforce the choice the tooltip describes between entity and type:
            // both popups are always shown, and both values are stored whatever the other one
            // holds.
            Condition.TargetEntity = CustomControls.PopupSearch("Target entity", Condition.TargetEntity, _targetEntity);
            Condition.TargetEntityType = CustomControls.PopupSearch("Target entity type", Condition.TargetEntityType, _targetEntityType);
        }
    }
}
