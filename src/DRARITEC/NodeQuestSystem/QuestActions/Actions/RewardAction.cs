/*
 * Grants the node's reward by raising two static events and finishes at once. Currency is always
 * offered together with its amount. The object is offered only when IsPresentObject is set.
 * Because the events are static, every subscriber receives the rewards of every RewardAction
 * instance.
 */
using System;
using System.Collections.Generic;
using DRARITEC.CurrencySystem;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class RewardAction : QuestAction<RewardQuestData, RewardNode>, IAsyncQuestAction
    {
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as RewardNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            // This action does not check Quest.IsPaused before granting.
            Debug.Log("Reward Action");

            // The null checks skip an event that has no subscriber, in which case nothing is
            // granted for it.
            if (RewardCurrency != null)
                RewardCurrency.Invoke(QuestData.Currency, QuestData.Value);
            if (RewardObject != null && QuestData.IsPresentObject)
                RewardObject.Invoke(QuestData.PresentObject);
            OnAsyncOperationComplete();
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        /// <summary>
        /// Static events are shared by all instances; a handler stays attached until it removes
        /// itself.
        /// </summary>
        public static event Action<CurrencyId, int> RewardCurrency;

        public static event Action<GameObject> RewardObject;

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            // The first action whose node GUID matches becomes next; with no match, NexAction is
            // unchanged.
            foreach (BaseQuestAction action in actions)
            {
                if (action.BaseNode.NodeGuid != nexNode.NodeGuid)
                    continue;
                NexAction = action;
                return;
            }
        }

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
