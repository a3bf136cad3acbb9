/*
 * StartExecution runs Execute, which stops after the base call while the quest is paused.
 * Otherwise it sets the stage and the state before asking for the save, so the saved record holds
 * the new stage. SetActionConnection chooses the next action by matching node guids. The
 * IStateAction members expose the node's stage and report saving as always on.
 */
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
    /// <summary>
    /// Moves the quest to the node's stage, keeps it in progress, reports the save point and saves; a
    /// quest restored at that stage resumes here. The step finishes when the save callback fires.
    /// </summary>
    public class SaveStateAction : QuestAction<QuestStateData, SaveStateQuestNode>, IStateAction, IAsyncQuestAction
    {
        [Dependency] public ISaveSystem GameSaveController { get; set; }

        [Dependency] public IStateWrapper StateWrapper { get; set; }

        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as SaveStateQuestNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            // While paused, no stage is set and no save is requested, so this call produces no
            // callback and the step does not finish from here.
            if (Quest.IsPaused)
                return;
            Debug.Log("Save State Action");
            QuestSystem.SetQuestStage(QuestData.QuestId, QuestData.QuestStage);
            QuestSystem.SetQuestState(QuestData.QuestId, QuestState.InProgress);
            StateWrapper.ReportSaveQuestState(QuestData.QuestId);
            GameSaveController.Save(OnAsyncOperationComplete);
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // Only the node on the output knob is looked up; when there is none, a warning is
            // logged and NexAction stays unset.
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            foreach (BaseQuestAction action in actions)
            {
                // The first action whose node guid matches becomes NexAction.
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

        public QuestStages QuestStage => QuestData.QuestStage;

        public bool IsSaveActive => true;

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
