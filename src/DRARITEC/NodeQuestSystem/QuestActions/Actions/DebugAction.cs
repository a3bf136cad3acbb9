/*
 * Writes the node's message to the Unity console at the chosen level and moves on. An empty or
 * missing message skips logging. A DebugType other than Log, Warning or Error logs nothing. In
 * every case the action still finishes straight away, so the node holds up the quest only while
 * the quest is paused.
 */
using System.Collections.Generic;
using DRARITEC.CurrencySystem;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class DebugAction : QuestAction<DebugNodeData, DebugNode>
    {
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as DebugNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            // A paused quest returns here without finishing.
            if (Quest.IsPaused)
                return;
            Debug.Log("Debug Action");
            // A blank message still finishes, so the node acts as a pass-through.
            if (string.IsNullOrEmpty(QuestData.DebugMessage))
            {
                FinishExecution();
                return;
            }

            // The three levels map to Debug.Log, Debug.LogWarning and Debug.LogError, all with the
            // same prefix.
            switch (QuestData.DebugType)
            {
                case DebugType.Log:
                    Debug.Log("[DebugAction]: " + QuestData.DebugMessage);
                    break;
                case DebugType.Warning:
                    Debug.LogWarning("[DebugAction]: " + QuestData.DebugMessage);
                    break;
                case DebugType.Error:
                    Debug.LogError("[DebugAction]: " + QuestData.DebugMessage);
                    break;
            }

            FinishExecution();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // An unconnected output logs a warning and leaves NexAction untouched by this call.
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get next node in " + BaseNode.Title);
                return;
            }

            foreach (BaseQuestAction action in actions)
            {
                if (action.BaseNode.NodeGuid != nexNode.NodeGuid)
                    continue;
                NexAction = action;
                return;
            }
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }
    }
}
