/*
 * Editor node that lists entities whose current state should start executing. Each entry is an
 * EntityExecutionPair, chosen by GUID or by entity id with an amount, plus a wait-for-end flag.
 * _entitySearchState holds one popup state per pair at the same index, and ADD and DEL change both
 * lists together so the indices stay aligned. Refresh builds the popup list from the pair count
 * when it is missing or empty, and DrawQuestData calls Refresh on first draw. GetActionType maps
 * the node to StartEntityStateExecutionAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    [Serializable]
    [Node(false, "Quest/EntitySystem/StartEntityStateExecution", typeof(QuestSystemCanvasType))]
    public class StartEntityStateExecutionNode : QuestNode<StartEntityStateExecutionQuestData>, IGetActionType
    {
        private string _id = "StartEntityStateExecution";
        public override string Title => "Start Entity State Execution";
        public override string Tooltip => "Позволяет запустить выполнение текущего состояния у выбранных сущностей.";
        public override string HelpUrl =>
            "https://wiki.example/wiki/spaces/DTIGAMES/pages/444432456/Start+Entity+State+Execution";
        public override Vector2 MinSize => new Vector2(300, 50);
        public override string GetID => _id;
        public override bool AutoLayout => true;

        /// <summary>
        /// Runs parallel to EntityExecutionPairs: entry i drives the id popup for pair i, so both
        /// lists must always be changed together.
        /// </summary>
        private List<PopupSearchState<EntityIDs>> _entitySearchState = null;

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

        public override void Refresh()
        {
            base.Refresh();
            
            // A missing or empty list is rebuilt with CreateList from the pair count; a non-empty
            // list is kept and only refreshed. This reads EntityExecutionPairs.Count, so the pair
            // list must not be null.
            if(_entitySearchState == null || _entitySearchState.Count == 0)
                _entitySearchState = PopupSearchState<EntityIDs>.CreateList(QuestData.EntityExecutionPairs.Count);
            
            // Every state refreshes its options, including states kept from before.
            _entitySearchState.ForEach(x => x.UpdateState());
        }

        protected override void DrawQuestData()
        {
            if(_entitySearchState == null)
                Refresh();
            
            base.DrawQuestData();
            RTEditorGUI.Separator();
            
            GUILayout.BeginVertical();
            // A null or empty pair list draws no rows; the ADD button below still works and
            // creates the list when it is null.
            if (QuestData.EntityExecutionPairs != null && QuestData.EntityExecutionPairs.Count > 0)
            {
                for (int i = 0; i < QuestData.EntityExecutionPairs.Count; i++)
                {
                    var pair = QuestData.EntityExecutionPairs[i];
                
                    GUILayout.BeginVertical();
                    pair.UseGuid = RTEditorGUI.Toggle(pair.UseGuid, "Use GUID");

                    if (pair.UseGuid)
                    {
                        EntitySystemGUI.GuidField(ref pair.EntityId, ref pair.Guid, ref pair.GameObjectName, "Entity");
                        // A GUID names a single object, so the amount is fixed at 1 and only
                        // shown.
                        pair.Amount = 1;
                        RTEditorGUI.Label(new GUIContent($"Amount: {pair.Amount}"));
                    }
                    else
                    {
                        pair.EntityId = CustomControls.PopupSearch("Entity ID:", pair.EntityId, _entitySearchState[i]);
                        pair.Amount = RTEditorGUI.IntField("Amount:", pair.Amount);
                    
                        // Id mode clears the GUID data, so the pair is identified only by its id
                        // and amount.
                        pair.Guid = "";
                        pair.GameObjectName = "";
                    }
                
                    pair.WaitForEnd = RTEditorGUI.Toggle(pair.WaitForEnd, "Wait for state end");

                    // DEL removes the pair and its popup state at the same index, keeping the two
                    // lists aligned.
                    if (GUILayout.Button("DEL", GUILayout.Width(150)))
                    {
                        QuestData.EntityExecutionPairs.RemoveAt(i);
                        _entitySearchState.RemoveAt(i);
                    }
                
                    RTEditorGUI.Separator();
                
                    GUILayout.EndVertical();
                }
            }

            if (GUILayout.Button("ADD"))
            {
                if (QuestData.EntityExecutionPairs == null)
                    QuestData.EntityExecutionPairs = new List<EntityExecutionPair>();
                
                QuestData.EntityExecutionPairs.Add(new EntityExecutionPair());
                // The new popup state is appended, so it lands at the same index as the new pair.
                _entitySearchState.Add(new PopupSearchState<EntityIDs>(true));
            }
                
            GUILayout.EndVertical();
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.white;
        }

        protected override void CreateQuestData()
        {
            // Starts with an empty pair list, so Refresh and DrawQuestData can read its Count.
            QuestData = new StartEntityStateExecutionQuestData()
            {
                Comment = "New start entity state execution",
                EntityExecutionPairs = new List<EntityExecutionPair>()
            };
        }

        public Type GetActionType()
        {
            return typeof(StartEntityStateExecutionAction);
        }
    }
}
