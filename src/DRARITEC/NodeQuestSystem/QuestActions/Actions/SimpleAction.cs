/*
 * A pass-through step: unless the quest is paused, it logs and finishes immediately, so the quest
 * moves straight on to the next action wired by SetActionConnection.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class SimpleAction : QuestAction<QuestData, ActionNode>
    {
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as ActionNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            // A paused quest returns here without finishing.
            if (Quest.IsPaused)
                return;
            Debug.Log("Simple Action");
            FinishExecution();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // The next action is the first one whose node GUID matches the node on outputKnob;
            // otherwise NexAction is unchanged.
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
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
