/*
 * Applies a pause or unpause from node data through the shared PauseController and finishes at
 * once. It cooperates with DialogShowAction through IsJustUnpause: a pause that is already held is
 * not applied twice, and an unpause is held back when the next node can pause. NexAction must
 * already be wired by SetActionConnection when Execute runs, because the decision reads it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class PauseAction : QuestAction<PauseData, PauseNode>, IAsyncQuestAction
    {
        [Dependency] public PauseController PauseController { get; set; }
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as PauseNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;
            Debug.Log("Pause Action");
            // Only an unpause followed by a pauseable node is deferred; the next node then keeps
            // the game paused instead. A last step has no next node, so its pause is applied.
            bool isNextActionPausePossible = NexAction?.BaseNode is IPauseableNode && !QuestData.IsPause;
            // Cases: with the flag set and IsPause true, nothing is sent because the game is
            // already paused. With IsPause false and a pauseable next node, nothing is sent and
            // the flag is set. With IsPause false otherwise, the unpause is sent and the flag is
            // cleared. With the flag clear and IsPause true, the pause is sent.
            if (!PauseController.IsJustUnpause || !QuestData.IsPause)
                if(!isNextActionPausePossible)
                    PauseController.PauseChanged(QuestData);
            // The flag is overwritten on every run, so any earlier hand-over ends here unless this
            // node passes one on.
            PauseController.IsJustUnpause = isNextActionPausePossible;
            OnAsyncOperationComplete();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            // The first action whose node GUID matches becomes next; otherwise NexAction is
            // unchanged.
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

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
