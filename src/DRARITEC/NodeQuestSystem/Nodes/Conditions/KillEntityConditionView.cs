/*
 * Edits a condition that waits for entities to be destroyed: a single object chosen by GUID, a
 * given number chosen by ID, or all of them. Refresh creates the entity search state on demand,
 * and DrawCondition calls it before drawing if it is missing. Amount follows from the mode: 1 for
 * GUID, 0 together with IsAll, and otherwise the typed value.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.Unity;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class KillEntityConditionView : ConditionView<KillEntityCondition>
    {
	    private PopupSearchState<EntityIDs> _entityIdSearchState;
        public override void Init(Condition condition)
        {
            base.Init(condition);
	        
            Condition = condition as KillEntityCondition;
        }
        
        public override string ConditionName => "Kill Entity";

        public override string HelpUrl => "https://wiki.example/pages/606240787/Kill+Entity+Condition";

        public override string ConditionTooltip => "Ожидает того, что указаная сущность была уничтожена";

        public override void Refresh()
        {
	        base.Refresh();
	        if (_entityIdSearchState == null)
			        _entityIdSearchState = new PopupSearchState<EntityIDs>();
	        
	        _entityIdSearchState.UpdateState();
        }
        
        public override void DrawCondition()
        {
	        if(_entityIdSearchState == null)
		        Refresh();
            
	        base.DrawCondition();

            // The GUID toggle is hidden while IsAll is set, so both modes cannot be switched on
            // from here; a UseGuid value that is already stored still takes effect below.
            if(!Condition.IsAll)
            {
	            Condition.UseGuid = RTEditorGUI.Toggle(Condition.UseGuid, "Use GUID");
            }

            if (Condition.UseGuid)
            {
	            EntitySystemGUI.GuidField(ref Condition.EntityId, ref Condition.Guid, ref Condition.GameObjectName, "Entity");
            }
            else
            {
                Condition.EntityId = CustomControls.PopupSearch("Entity ID:", Condition.EntityId, _entityIdSearchState);	
                Condition.Guid = "";
                Condition.GameObjectName = "";
                
                // IsAll is offered only in ID mode, which keeps it apart from a single GUID
                // target.
                Condition.IsAll = RTEditorGUI.Toggle(Condition.IsAll, new GUIContent("Is All", "Ожидать ли уничтожения всех сущностей?"));
            }

            if (Condition.UseGuid)
            {
                // A GUID identifies one object, so the amount is fixed at 1.
                Condition.Amount = 1;
                RTEditorGUI.Label(new GUIContent($"Amount: {Condition.Amount}", "Количество сущностей которые должны быть уничтожены"));
            }
            else
            {
	            if (Condition.IsAll)
	            {
                    // IsAll stores 0 as the amount and shows it as all entities instead of keeping
                    // a count.
                    Condition.Amount = 0;
                    RTEditorGUI.Label(new GUIContent($"Amount: ALL ENTITIES", "Количество сущностей которые должны быть уничтожены"));
	            }
	            else
		            Condition.Amount = RTEditorGUI.IntField(new GUIContent("Amount: ", "Количество сущностей которые должны быть уничтожены"), Condition.Amount);
            }
        }
    }
}
