/*
 * Edits a condition that waits for interactions with an entity. It exposes an amount, an
 * interaction type, and extra fields that depend on that type. Refresh creates the entity and
 * interaction search states on demand, and DrawCondition calls it first when either one is
 * missing. The entity is chosen by GUID or from an ID list. The interaction type decides whether a
 * tap count, a drag time or neither is edited.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.Unity;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class EntityInteractedConditionView : ConditionView<EntityInteractedCondition>
    {
	    private PopupSearchState<EntityIDs> _entityIdSearchState;
	    private PopupSearchState<EntityInteractionType> _interactionSearchState;
        
        public override void Init(Condition condition)
        {
            base.Init(condition);
            
            Condition = condition as EntityInteractedCondition;
        }

        public override string ConditionName => "Entity Interaction";
        public override string HelpUrl => "https://wiki.example/pages/444367030/Entity+Interaction";

        public override void Refresh()
        {
	        base.Refresh();
	        
	        if (_entityIdSearchState == null)
		        _entityIdSearchState = new PopupSearchState<EntityIDs>();

	        if (_interactionSearchState == null)
		        _interactionSearchState = new PopupSearchState<EntityInteractionType>();
			        
	        _entityIdSearchState.UpdateState();
	        _interactionSearchState.UpdateState();
		}

        public override void DrawCondition()
        {
	        base.DrawCondition();

	        if (_entityIdSearchState == null || _interactionSearchState == null)
		        Refresh();
	        
	        
	        // GUID mode and ID mode write the same EntityId field; ID mode also blanks the GUID
	        // and object name.
	        Condition.UseGuid = RTEditorGUI.Toggle(Condition.UseGuid, "Use GUID");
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
            
	        // Values below 1 are raised to 1 after each edit; for example, typing 0 or -3 stores
	        // 1.
	        Condition.InteractionAmount = RTEditorGUI.IntField(new GUIContent("Amount:", "Количество взаимодействий с уникальными сущностями"), Condition.InteractionAmount);
	        if(Condition.InteractionAmount < 1)
		        Condition.InteractionAmount = 1;
            
	        Condition.InteractionType = CustomControls.PopupSearch("Interaction:", Condition.InteractionType, _interactionSearchState);

	        // Only these three types draw or set extra fields; any other type leaves TapAmount and
	        // DragTime unchanged and hidden.
	        switch (Condition.InteractionType)
	        {
		        case EntityInteractionType.Tap:
			        // A single tap is always one tap, so the count is pinned instead of edited.
			        Condition.TapAmount = 1;
			        break;
                
		        case EntityInteractionType.Taps:
			        // The tap count is stored as typed, with no lower bound, unlike the
			        // interaction amount above.
			        Condition.TapAmount = RTEditorGUI.IntField(new GUIContent("Taps: ", "Количество тапов"), Condition.TapAmount);
			        break;
                
		        case EntityInteractionType.DragNonform:
			        // The drag time is stored as entered, with no range check here.
			        Condition.DragTime = RTEditorGUI.FloatField(new GUIContent("Time: ", "Время драга"), Condition.DragTime);
			        break;
	        }
	        
	        
        }
    }
}
