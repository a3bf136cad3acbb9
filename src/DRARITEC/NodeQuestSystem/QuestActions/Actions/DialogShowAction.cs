/*
 * Shows a sequence of dialogs, pauses the game around them and picks the next quest action from
 * the choice recorded on the first dialog. Execute pauses the game unless a previous node handed
 * its pause over through PauseController.IsJustUnpause. It then subscribes to the wrapper's
 * DialogSeqEnds event and shows the dialogs. OnDialogSeqEnds unsubscribes, resolves the branch,
 * decides whether to lift the pause or pass it on, and finishes. With WaitForDialogEnd off, or
 * with no dialogs, that end step runs at once instead of waiting for the event.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class DialogShowAction : QuestAction<DialogQuestData, DialogNode>
    {
        /// <summary>
        /// ShowDialogWrapper raises DialogSeqEnds. PauseController owns the pause and the
        /// IsJustUnpause hand-over flag, which it shares with PauseAction.
        /// </summary>
        [Dependency] public IShowDialogWrapper ShowDialogWrapper { get; set; }
        [Dependency] public PauseController PauseController { get; set; }

        public override Node BaseNode
        {
            get { return Node; }
        }

        public override bool CanBeSkipped { get; set; }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as DialogNode;
            QuestData = Node.QuestData;
            // The action starts out skippable only when no dialog has buttons. A dialog with
            // buttons stays unskippable until SelectionConnection finds the branch.
            CanBeSkipped = !QuestData.Dialogs.Any(d => d.Btns.Any());
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;    
            // When IsJustUnpause is set, the game is still paused from the previous node, so
            // pausing again is skipped.
            if (!PauseController.IsJustUnpause)
                OnPause(true);
            Debug.Log("Dialog Show Action");
            ShowDialog();
        }

        private void ShowDialog()
        {
            // Subscribing before showing ensures that an end event raised during ShowDialogs is
            // not missed.
            ShowDialogWrapper.DialogSeqEnds += OnDialogSeqEnds;
            if (QuestData.Dialogs.Count == 0)
            {
                OnDialogSeqEnds();
                return;
            }

            ShowDialogWrapper.ShowDialogs(QuestData.Dialogs, Quest.QuestData.QuestId);
            // Without waiting, the end step runs right after the dialogs are handed to the
            // wrapper. Its unsubscribe keeps the later event from running the end step a second
            // time.
            if (!QuestData.WaitForDialogEnd)
                OnDialogSeqEnds();
        }

        private void OnDialogSeqEnds()
        {
            ShowDialogWrapper.DialogSeqEnds -= OnDialogSeqEnds;
            SelectionConnection(QuestSystem.Quests.Find(q => q.QuestData.QuestId == Quest.QuestData.QuestId)
                .QuestActions);
            // When the next node can pause, the pause is left on and the flag hands it over
            // instead of unpausing; a last step has no next node and unpauses.
            if (NexAction?.BaseNode is IPauseableNode)
                PauseController.IsJustUnpause = true;
            else
            {
                PauseController.IsJustUnpause = false;
                OnPause(false);
            }

            FinishExecution();
        }


        private void SelectionConnection(List<BaseQuestAction> actions)
        {
            // With no ports or no dialogs, the next action chosen by SetActionConnection is kept.
            if (Node.dynamicConnectionPorts.Count == 0 || QuestData.Dialogs.Count == 0)
                return;
            // SelectDialog on the first dialog is used as the output port index; for example, 2
            // picks the third dynamic port. It must be below the port count.
            ValueConnectionKnob knob = (ValueConnectionKnob) Node.dynamicConnectionPorts[QuestData.Dialogs[0].SelectDialog];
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
                // Finding the chosen branch makes the dialog skippable.
                CanBeSkipped = true;
                return;
            }
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // The default wiring uses the first dynamic port, so the node needs at least one.
            ValueConnectionKnob knob = (ValueConnectionKnob) Node.dynamicConnectionPorts[0];
            Node nexNode = Node.GetConnectedNode(knob);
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

        public void OnPause(bool isPause)
        {
            // Sends a fresh PauseData that carries only IsPause.
            PauseData data = new PauseData();
            data.IsPause = isPause;
            PauseController.PauseChanged(data);
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }
    }
}
