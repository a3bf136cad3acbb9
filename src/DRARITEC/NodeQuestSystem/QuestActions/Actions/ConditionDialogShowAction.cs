/*
 * Branches the quest on a yes/no check made by IConditionDialogShowWrapper. SetActionConnection
 * wires a default next action from the first output. Execute then re-resolves the next action at
 * run time: it keeps the first output when ChoiceDialog returns true, switches to the second when
 * it returns false, and finishes at once. The action list used for that lookup comes from the live
 * quest in QuestSystem with the same quest id, not from the list passed at setup.
 */
using System.Collections.Generic;
using Assets.Scripts;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using NodeEditorFramework;
using UniRx;
using UnityDI;
using UnityEngine;
using Assets.Scripts.Controllers;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class ConditionDialogShowAction : QuestAction<ConditionDialogShowData, ConditionDialogShowNode>
    {
        /// <summary>
        /// Injected dependency; it must be set before Execute, which calls ChoiceDialog on it.
        /// </summary>
        [Dependency]
        public IConditionDialogShowWrapper ConditionDialogShowWrapper { get; set; }
        public override Node BaseNode
        {
            get { return Node; }
        }

        /// <summary>
        /// Settable from outside; nothing in this class changes it.
        /// </summary>
        public override bool CanBeSkipped { get; set; }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as ConditionDialogShowNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            Debug.Log("Choice Dialog Branch Action");
            // Find returns null when no quest has this id, and reading QuestActions would then
            // throw, so the running quest must be registered in QuestSystem.
            SelectionConnection(QuestSystem.Quests.Find(q => q.QuestData.QuestId == Quest.QuestData.QuestId)
                .QuestActions);
            // FinishExecution runs even when no branch was found; in that case the next action
            // chosen by SetActionConnection stays.
            FinishExecution();
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        private void SelectionConnection(List<BaseQuestAction> actions)
        {
            ValueConnectionKnob knob = Node.OutputKnob1;
            // Example: ChoiceDialog returns false, so the second output decides the next node.
            if (!ConditionDialogShowWrapper.ChoiceDialog(QuestData))
                knob = Node.OutputKnob2;
            Node nexNode = Node.GetConnectedNode(knob);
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
        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // The default wiring always follows the true branch until Execute chooses again.
            Node nexNode = Node.GetConnectedNode(Node.OutputKnob1);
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
    }
}
