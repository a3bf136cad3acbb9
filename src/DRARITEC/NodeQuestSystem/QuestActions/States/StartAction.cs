/*
 * Marks a quest as begun. It sets the quest's stage and its InProgress state in QuestSystem,
 * reports the start through IStateWrapper, then saves and finishes only when the save system calls
 * back. AchievementAction sends the quest back to this action to run another loop, so these steps
 * repeat on each pass. The stage it sets is also exposed through QuestStage.
 */
using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.States
{
    public class StartAction : QuestAction<StartQuestStateData, StartQuestNode>, IStateAction, IAsyncQuestAction
    {
        [Dependency] public ISaveSystem GameSaveController { get; set; }

        [Dependency] public IStateWrapper StateWrapper { get; set; }

        public override Node BaseNode
        {
            get { return Node; }
        }

        public override bool CanBeSkipped { get; set; }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as StartQuestNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            // A paused quest returns here without finishing.
            if (Quest.IsPaused)
                return;
            Debug.Log("Start Action");
            // The stage and state are set before the save is requested.
            QuestSystem.SetQuestStage(QuestData.QuestId, QuestData.QuestStage);
            QuestSystem.SetQuestState(QuestData.QuestId, QuestState.InProgress);
            StateWrapper.ReportStartQuestState(QuestData.QuestId);
            // OnAsyncOperationComplete is the save callback, so FinishExecution runs when the save
            // completes.
            GameSaveController.Save(OnAsyncOperationComplete);
            // Set only after the save has been requested.
            CanBeSkipped = true;
        }


        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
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

        /// <summary>
        /// Read straight from the node's data.
        /// </summary>
        public QuestStages QuestStage => Node.QuestData.QuestStage;

        /// <summary>
        /// Always true for this action.
        /// </summary>
        public bool IsSaveActive => true;

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
