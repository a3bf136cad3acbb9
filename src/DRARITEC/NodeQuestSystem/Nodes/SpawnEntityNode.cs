/*
 * Editor node that configures an entity spawn: the entity id to spawn, a spawner, a count, and
 * whether earlier entities on that spawner are destroyed. The spawner is chosen either through a
 * GUID field or by id from a searchable popup. Refresh creates both popup states lazily; OnEnable
 * calls it, and DrawQuestData calls it again whenever the chosen spawner id changes. Refresh then
 * runs RefreshSpawners, which finds the spawner's data model and counts its
 * TransformAnchorComponent entries for display. GetActionType maps the node to SpawnEntityAction.
 */
using System;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using DRARITEC.Unity;
using DRARITEC.Unity.GUIEditor;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    [Serializable]
    [Node(false, "Quest/EntitySystem/SpawnEntity", typeof(QuestSystemCanvasType))]
    public class SpawnEntityNode : QuestNode<SpawnEntityQuestData>, IGetActionType
    {
        private string _id = "SpawnEntity";
        public override string GetID => _id;
        public override string Title => "Spawn Entity";
        public override string Tooltip => "Создает сущности. Можно укзать спавнер при помощи GUID или ID. В случае указания ID будет спавнить предметы в нужном количестве, пока не кончатся спавнеры или предметы";
        public override string HelpUrl => "https://wiki.example/wiki/spaces/DTIGAMES/pages/444465227/Spawn+Entity";
        public override Vector2 MinSize => new Vector2(300, 70);
        public override bool AutoLayout => true;
        
        private PopupSearchState<EntityIDs> _entityToSpawnSearchState = null;
        private PopupSearchState<EntityIDs> _spawnerSearchState = null;

        /// <summary>
        /// Number of TransformAnchorComponent entries on the selected spawner's model. It keeps its
        /// last value when QuestData is null or the spawner id has no model.
        /// </summary>
        private int _spawnerAnchors = 0;

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)] 
        public ValueConnectionKnob InputKnob;
    
        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)] 
        public ValueConnectionKnob OutputKnob;

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            InputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            OutputKnob.SetPosition();
            GUILayout.EndHorizontal();

            if (GUI.changed) NodeEditor.curNodeCanvas.OnNodeChange(this);

            DrawQuestData();
        
            GUILayout.EndVertical();
        }

        private void RefreshSpawners()
        {
            if(QuestData == null)
                return;

            // With no model for this id, the method returns early and the displayed count stays
            // that of the previous spawner.
            var spawner = EntitySystemTools.GetDataModelById(QuestData.SpawnerId);
            if(spawner == null)
                return;
            
            _spawnerAnchors = spawner.Components.Count(x => x is TransformAnchorComponent);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Calling Refresh here ensures both popup states exist before DrawQuestData reads
            // _spawnerSearchState.DisplayedOptions.
            Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();
            
            if (_entityToSpawnSearchState == null)
                _entityToSpawnSearchState = new PopupSearchState<EntityIDs>();

            if (_spawnerSearchState == null)
                _spawnerSearchState = new PopupSearchState<EntityIDs>();
            
            _entityToSpawnSearchState.UpdateState();
            _spawnerSearchState.UpdateState();
            
            RefreshSpawners();
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            RTEditorGUI.Separator();
            QuestData.EntityToSpawn = CustomControls.PopupSearch("Entity to spawn:", QuestData.EntityToSpawn, _entityToSpawnSearchState);
            
            QuestData.UseGuid = RTEditorGUI.Toggle(QuestData.UseGuid, "Use GUID");
            // Records the spawner id before the controls run, so a new selection can be detected
            // afterwards.
            var spawnerId = QuestData.SpawnerId;
            if (QuestData.UseGuid)
            {
                // In GUID mode the field fills the id, guid and object name through the ref
                // arguments.
                EntitySystemGUI.GuidField(ref QuestData.SpawnerId, ref QuestData.SpawnerGuid, ref QuestData.SpawnerGameObjectName, "Entity");
            }
            else if (_spawnerSearchState.DisplayedOptions.Count > 0)
            {
                QuestData.SpawnerId = CustomControls.PopupSearch("Spawner", QuestData.SpawnerId, _spawnerSearchState);
                // Picking by id clears the GUID and object name, so only the id identifies the
                // spawner.
                QuestData.SpawnerGuid = "";
                QuestData.SpawnerGameObjectName = "";
            }
            else
            {
                // With no spawner options in id mode, SpawnerId keeps its stored value.
                RTEditorGUI.Label(new GUIContent("No spawners!"));
            }

            // Example: choosing a different spawner changes SpawnerId, so Refresh recounts the
            // anchors in this same pass and the label below already shows the new count.
            if (spawnerId != QuestData.SpawnerId)
                Refresh();
            
            // The anchor count is hidden while no spawner is chosen (EntityIDs.None).
            if(QuestData.SpawnerId != EntityIDs.None)
                RTEditorGUI.Label(new GUIContent($"Spawner anchors count: {_spawnerAnchors}", "Сколько сущностей можно заспавнить на этом спавнере"), null, GUILayout.MinWidth(70));
            
            // Count is stored as typed; no range is enforced here.
            QuestData.Count = RTEditorGUI.IntField("Count: ", QuestData.Count);
            QuestData.DestroyPrevEntities = RTEditorGUI.Toggle(QuestData.DestroyPrevEntities,
                new GUIContent("Destroy prev entities", "Уничтожит предыдущие сущности на спавнере"));
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.white;
        }

        protected override void CreateQuestData()
        {
            QuestData = new SpawnEntityQuestData() {Comment = "New spawn entity"};
        }

        public Type GetActionType()
        {
            return typeof(SpawnEntityAction);
        }
    }
}
