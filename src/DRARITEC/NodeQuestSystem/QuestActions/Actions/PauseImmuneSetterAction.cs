/*
 * Hands the node's immunity settings to PauseController and finishes in the same call. The whole
 * PauseImmuneData object is passed to SetIsEntitiesImmune, so that controller decides what
 * changes. A paused quest returns without applying anything and without finishing.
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
    public class PauseImmuneSetterAction : QuestAction<PauseImmuneData, PauseImmuneSetterNode>, IAsyncQuestAction
    {
        /// <summary>
        /// Injected dependency; it must be set before Execute.
        /// </summary>
        [Dependency]
        public PauseController PauseController { get; set; }
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as PauseImmuneSetterNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;
            Debug.Log("Pause Immune Setter Action");
            PauseController.SetIsEntitiesImmune(QuestData);
            // Finishes synchronously, within the same Execute call.
            OnAsyncOperationComplete();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // An unconnected output logs a warning and leaves NexAction unchanged.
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

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
