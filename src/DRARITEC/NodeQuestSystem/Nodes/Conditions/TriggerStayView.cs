/*
 * Edits a condition that waits for entities to stay inside a trigger. It also implements the
 * flagged-view interface, so the condition's IsFlagged switch is drawn first. Refresh creates the
 * trigger and entity search states on demand and limits the trigger popup to trigger-type
 * entities. DrawCondition calls Refresh when the entity state is missing. The trigger is chosen by
 * GUID or by ID, and the entity side is either any entity with a count or a specific entity chosen
 * by GUID or by ID.
 */
using System;

using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Data.Conditions;

using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class TriggerStayView : ConditionView<TriggerStayCondition>, IFlaggedConditionView
    {
	    private PopupSearchState<EntityIDs> _triggerSearchState;
	    private PopupSearchState<EntityIDs> _entitySearchState;
        public override void Init(Condition condition)
        {
            base.Init(condition);
            
            Condition = condition as TriggerStayCondition;
        }

        public override string HelpUrl => "https://wiki.example/pages/606076966/Stay+In+Trigger";

        public override string ConditionName => "Stay In Trigger";

        public override void Refresh()
        {
	        base.Refresh();
	        
	        if(_triggerSearchState == null)
		        _triggerSearchState = new PopupSearchState<EntityIDs>();

	        if(_entitySearchState == null)
		        _entitySearchState = new PopupSearchState<EntityIDs>();

	        // Only trigger-type entities are offered for the trigger; the entity popup gets no
	        // explicit list here.
	        _triggerSearchState.DisplayedOptions = EntitySystemTools.GetEntitiesIDsByType(EntityType.Trigger); 
	        _triggerSearchState.UpdateState();
	        _entitySearchState.UpdateState();
        }

        public override void DrawCondition()
        {
            // Only the entity state is checked, but Refresh creates any state that is missing, so
            // the trigger state also exists after it runs.
            if(_entitySearchState == null)
	            Refresh();
            
            base.DrawCondition();
            // The flag toggle is drawn before the trigger fields, so it appears at the top of the
            // condition.
            DrawFlaggedPart();
            
            Condition.UseTriggerGuid = RTEditorGUI.Toggle(Condition.UseTriggerGuid, "Use Trigger GUID");
            if (Condition.UseTriggerGuid)
            {
                EntitySystemGUI.GuidField(ref Condition.TriggerId, ref Condition.TriggerGuid, ref Condition.TriggerGameObjectName, "Entity");
            }
            else
            {
                Condition.TriggerId = CustomControls.PopupSearch("Trigger ID", Condition.TriggerId, _triggerSearchState);
                // ID mode clears the trigger GUID and object name on each draw, so no stale GUID
                // remains next to the chosen ID.
                Condition.TriggerGuid = "";
                Condition.TriggerGameObjectName = "";
            }
	        
            Condition.IsAnyEntity = RTEditorGUI.Toggle(Condition.IsAnyEntity, "Use ANY entity");
            // In ANY mode only a count is edited; the specific entity fields are hidden, and their
            // stored values are left untouched.
            if (Condition.IsAnyEntity)
            {
                Condition.EntityCount = RTEditorGUI.IntField("Entity count", Condition.EntityCount);
            }
            else
            {
                Condition.UseEntityGuid = RTEditorGUI.Toggle(Condition.UseEntityGuid, "Use Entity GUID");
                if (Condition.UseEntityGuid)
                {
                    EntitySystemGUI.GuidField(ref Condition.EntityId, ref Condition.EntityGuid, ref Condition.EntityGameObjectName, "Entity");
                }
                else
                {
                    Condition.EntityId = CustomControls.PopupSearch("Entity ID ", Condition.EntityId, _entitySearchState);
                    Condition.EntityGuid = "";
                    Condition.EntityGameObjectName = "";
                }

                if (Condition.UseEntityGuid)
                {
                    // A GUID names one object, so the count is fixed at 1 and shown as a label.
                    Condition.EntityCount = 1;
                    RTEditorGUI.Label(new GUIContent($"Entity count: {Condition.EntityCount}"));
                }
                else
                {
                    Condition.EntityCount = RTEditorGUI.IntField("Entity count", Condition.EntityCount);
                }
            }
        }

        /// <summary>
        /// Exposes the same condition object through the flag interface, so edits to IsFlagged land
        /// on Condition.
        /// </summary>
        public IFlaggedCondition FlaggedCondition => Condition;
        public void DrawFlaggedPart()
        {
            // Drawing is skipped when Init has not set a condition of this type; both checks look
            // at the same object.
            if (Condition != null && FlaggedCondition != null)
                FlaggedCondition.IsFlagged = RTEditorGUI.Toggle(FlaggedCondition.IsFlagged, new GUIContent("Is Flagged", "Если отмечен этот флаг, то условие будет проверяться каждый раз при выполнении другого условия в контейнере"));
        }
    }
}
