/*
 * Unlocks entities through UnlockController and finishes in the same call. Execute returns early
 * without finishing when the quest is paused. Otherwise each entity in EntitiesToUnlock is passed
 * to Unlock in list order, and an empty list finishes straight away. The next action is wired by
 * the usual GUID match on the single output.
 */
using System.Collections.Generic;
using Assets.Scripts;
using DRARITEC.Zenratia;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    /// <summary>
    /// Unlocks the listed entities and finishes.
    /// </summary>
    public class UnlockEntityAction : QuestAction<UnlockQuestData, UnlockEntityNode>, IAsyncQuestAction
    {
        /// <summary>
        /// Injected dependency; it is required before Execute runs.
        /// </summary>
        [Dependency]
        public UnlockController UnlockController { get; set; }
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as UnlockEntityNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;
            foreach (var entity in QuestData.EntitiesToUnlock)
            {
                // Entries that appear more than once in the list are passed to Unlock once per
                // appearance.
                UnlockController.Unlock(entity);
            }
            // Completion comes only after all unlock calls have returned.
            OnAsyncOperationComplete();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // An unconnected output logs a warning and leaves NexAction unset by this call.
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

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
