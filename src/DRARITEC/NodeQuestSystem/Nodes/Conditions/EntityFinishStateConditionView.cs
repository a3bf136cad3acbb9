/*
 * Edits a condition that waits for entities to finish a chosen state, where the list of states
 * depends on the selected entity. Refresh builds the two search states on demand and reloads the
 * state options for the current entity ID. DrawCondition calls Refresh again whenever the entity
 * selection changes during a draw, so the state popup matches the entity shown above it. In GUID
 * mode the amount is pinned to one.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.Unity;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class EntityFinishStateConditionView : ConditionView<EntityFinishStateCondition>
    {
	    private PopupSearchState<EntityIDs> _entityIdSearchState;
	    private PopupSearchState<EntitiesStates> _stateIdSearchState;
	    
        public override void Init(Condition condition)
        {
            base.Init(condition);
	        
            Condition = condition as EntityFinishStateCondition;
        }

        public override string ConditionName => "Entity Finish State";
        public override string HelpUrl => "https://wiki.example/pages/603717669/Entity+Finish+State";

        public override string ConditionTooltip => "Ожидает финиша определенного стейта";

        public override void Refresh()
        {
	        base.Refresh();
	        
	        if (_entityIdSearchState == null)
		        _entityIdSearchState = new PopupSearchState<EntityIDs>();

	        if (_stateIdSearchState == null)
		        _stateIdSearchState = new PopupSearchState<EntitiesStates>();

	        // State options are looked up from Condition.EntityId, so they are only correct after
	        // the entity is set; this is why DrawCondition re-runs Refresh when the entity
	        // changes.
	        _stateIdSearchState.DisplayedOptions = EntitySystemTools.GetEntityStates(Condition.EntityId);
            
	        _entityIdSearchState.UpdateState();
	        _stateIdSearchState.UpdateState();
		}

        public override void DrawCondition()
        {
	        base.DrawCondition();
	        
	        if (_stateIdSearchState == null || _entityIdSearchState == null)
		        Refresh();

	        
	        Condition.UseGuid = RTEditorGUI.Toggle(Condition.UseGuid, "Use GUID");
	        // The previous ID is kept so the code can tell whether either input mode changed the
	        // entity during this draw.
	        var lastId = Condition.EntityId;
	        if (Condition.UseGuid)
	        {
		        EntitySystemGUI.GuidField(ref Condition.EntityId, ref Condition.Guid, ref Condition.GameObjectName, "Entity");
	        }
	        else
	        {
		        Condition.EntityId = CustomControls.PopupSearch("Entity ID:", Condition.EntityId, _entityIdSearchState);	
		        Condition.Guid = "";
		        Condition.GameObjectName = "";
	        }
	        
	        // The state list is reloaded at once, so the state popup below shows the states of the
	        // new entity rather than those of the old one.
	        if(lastId != Condition.EntityId)
		        Refresh();
	        
	        // The state popup is drawn only for a real entity that has at least one state.
	        // Otherwise a label is shown and the stored EntityState is left as it was.
	        if (Condition.EntityId != EntityIDs.None && _stateIdSearchState.DisplayedOptions.Count > 0)
	        {
		        Condition.EntityState = CustomControls.PopupSearch("State ID:", Condition.EntityState, _stateIdSearchState);
	        }
	        else
	        {
		        RTEditorGUI.Label(new GUIContent($"Can't get state for entity {Condition.EntityId}"));
	        }
	        
	        if (Condition.UseGuid)
	        {
		        // A GUID names one specific object, so only one entity can finish; the amount is
		        // forced to 1 and shown read-only.
		        Condition.Amount = 1;
		        RTEditorGUI.Label(new GUIContent($"Amount: {Condition.Amount}", "Количество сущностей которые должны перейти в финиш в указаном состоянии"));
	        }
	        else
	        {
		        // In ID mode the amount is typed freely, and no bound is applied here.
		        Condition.Amount = RTEditorGUI.IntField(new GUIContent("Amount: ", "Количество сущностей которые должны перейти в финиш в указаном состоянии"), Condition.Amount);
	        }
	        
        }
    }
}
