/*
 * Draws the editor controls for a condition that counts how many times an entity enters or exits a
 * trigger, and writes every edit straight into the bound condition object. Init stores the
 * condition cast to its concrete type. Refresh builds the two popup search states on demand and
 * loads the trigger list. DrawCondition runs on each GUI pass and calls Refresh first if either
 * state is still missing. The trigger and the entity can each be picked by GUID or from a
 * searchable ID list.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Data.States;
using DRARITEC.NodeQuestSystem.Data.States.Views;
using DRARITEC.NodeQuestSystem.Utilities;
using DRARITEC.StorageSystem;
using DRARITEC.StorageSystem.Loaders;
using DRARITEC.Unity;
using DRARITEC.VectorUI;
using JetBrains.Annotations;
using Newtonsoft.Json;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class EntityEnterTriggerCountConditionView : ConditionView<EntityEnterTriggerCountCondition>
    {
        /// <summary>
        /// Search state for the trigger popup; Refresh limits its options to trigger-type entities,
        /// unlike the entity popup.
        /// </summary>
        private PopupSearchState<EntityIDs> _triggerIdState;
        private PopupSearchState<EntityIDs> _entityIdState;
	    
        public override void Init(Condition condition)
        {
            base.Init(condition);
	        
            // Callers must pass an EntityEnterTriggerCountCondition, because DrawCondition reads
            // Condition directly and a cast of any other type yields null.
            Condition = condition as EntityEnterTriggerCountCondition;
        }

        public override string ConditionName => "Entity Enter or Exit Trigger Count";

        public override string HelpUrl => "https://wiki.example/pages/492994565/Entity+Trigger+Enter+or+Exit";
	    
        public override void Refresh()
        {
            base.Refresh();

            // A state is created only when it is missing, so repeated Refresh calls keep the
            // existing objects and only update their contents.
            if(_entityIdState == null)
                _entityIdState = new PopupSearchState<EntityIDs>();
            
            if (_triggerIdState == null)
                _triggerIdState = new PopupSearchState<EntityIDs>();
	        
            // Only the trigger popup gets an explicit option list here; the entity popup is given
            // none.
            _triggerIdState.DisplayedOptions = EntitySystemTools.GetEntitiesIDsByType(EntityType.Trigger);
            _entityIdState.UpdateState();
            _triggerIdState.UpdateState();
        }

        public override void DrawCondition()
        {
            base.DrawCondition();
	        
            // Lazy setup: if Refresh has not run yet, the first draw builds both states before the
            // popups below use them.
            if (_triggerIdState == null || _entityIdState == null)
                Refresh();
	        
	        
            Condition.UseTriggerGuid = RTEditorGUI.Toggle(Condition.UseTriggerGuid, "Use Trigger GUID");
            if (Condition.UseTriggerGuid)
            {
                // In GUID mode the helper updates the ID, GUID and object name together through
                // the ref parameters.
                EntitySystemGUI.GuidField(ref Condition.TriggerId, ref Condition.TriggerGuid, ref Condition.TriggerGameObjectName, "Trigger");
            }
            else
            {
                Condition.TriggerId = CustomControls.PopupSearch("Trigger ID:", Condition.TriggerId, _triggerIdState);
                // ID mode clears the GUID and object name on every draw, so stale GUID data is
                // never kept alongside a chosen ID.
                Condition.TriggerGuid = "";
                Condition.TriggerGameObjectName = "";
            }
	        
            Condition.UseEntityGuid = RTEditorGUI.Toggle(Condition.UseEntityGuid, "Use Entity GUID");
            if (Condition.UseEntityGuid)
            {
                EntitySystemGUI.GuidField(ref Condition.EntityId, ref Condition.EntityGuid, ref Condition.EntityGameObjectName, "Entity");
            }
            else
            {
                Condition.EntityId = CustomControls.PopupSearch("Entity ID:", Condition.EntityId, _entityIdState);
                Condition.EntityGuid = "";
                Condition.EntityGameObjectName = "";
            }
            
            // Enter and Exit are separate toggles, so both, either or neither can be set.
            Condition.Enter = RTEditorGUI.Toggle(Condition.Enter, "Enter trigger");
            Condition.Exit = RTEditorGUI.Toggle(Condition.Exit, "Exit trigger");
			// The count is stored exactly as typed, and no lower bound is applied here.
			Condition.TriggeringAmount = RTEditorGUI.IntField("Count: ", Condition.TriggeringAmount);
        }
    }
}
