/*
 * Edits a SpawnEntityCondition, which names the entity to wait for either through an EntityIDs
 * popup or by GUID. A Use GUID toggle picks the mode. In GUID mode, a GUID field fills EntityId,
 * Guid and GameObjectName together; in popup mode, only EntityId is chosen.
 */
using System;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.GuidSystem;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.Unity;
using NodeEditorFramework.Utilities;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class SpawnEntityConditionView : ConditionView<SpawnEntityCondition>
    {
        public override void Init(Condition condition)
        {
            base.Init(condition);
            Condition = condition as SpawnEntityCondition;
        }

        public override string ConditionName => "Spawn Entity";
        public override string HelpUrl => "";
        public override string ConditionTooltip => "Ожидает того, что указаная сущность будет создана";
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

            Condition.UseGuid = RTEditorGUI.Toggle(Condition.UseGuid, "Use GUID");

            if (Condition.UseGuid)
            {
                // Returns early so the clearing below does not run and the GUID fields are kept.
                EntitySystemGUI.GuidField(ref Condition.EntityId, ref Condition.Guid, ref Condition.GameObjectName, "Entity");
                return;
            }
            Condition.EntityId = CustomControls.PopupSearch($"Entity ID:", Condition.EntityId, _entityIdSearchState);
            // Popup mode blanks Guid and GameObjectName on every pass, so switching the toggle off
            // drops any GUID chosen before.
            Condition.Guid = "";
            Condition.GameObjectName= "";
        }
    }
}
