using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Quests.Model;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.States
{
    /// <summary>
    /// Last step of a quest: moves it to its finish stage, marks it finished, reports the finish and
    /// saves; the step finishes when the save callback fires. It has no next step.
    /// </summary>
    public class FinishAction : QuestAction<QuestStateData, FinishQuestNode>, IAsyncQuestAction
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
            Node = actionNode as FinishQuestNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;
            Debug.Log("Finish Action");
            QuestSystem.SetQuestStage(QuestData.QuestId, QuestData.QuestStage);
            QuestSystem.SetQuestState(QuestData.QuestId, QuestState.Finished);
            StateWrapper.ReportFinishQuestState(QuestData.QuestId);
            GameSaveController.Save(OnAsyncOperationComplete);
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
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
