/*
 * Reports the node's statistics event keys through the statistics controller when executed, unless
 * the quest is paused, and finishes in the same call. The next action is the one attached to the
 * node's output knob, matched by NodeGuid.
 */
using DRARITEC.NodeQuestSystem.Data.Statistics;
using DRARITEC.NodeQuestSystem.Nodes;
using NodeEditorFramework;
using System.Collections.Generic;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Statistics
{
    public class SendStatisticsAction : QuestAction<SendStatisticsData, SendStatisticsNode>
    {
        [Dependency]
        public IStatisticsController StatisticsController { get; set; }

        public override Node BaseNode => Node;

        public override void Init(Node actioNode)
        {
            base.Init(actioNode);
            Node = actioNode as SendStatisticsNode;
            QuestData = Node.QuestData;
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // This node exposes its port as outputKnob, in lower case, unlike the entity nodes.
            var nextNode = Node.GetConnectedNode(Node.outputKnob);
            if (nextNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            foreach (var action in actions)
            {
                if (action.BaseNode.NodeGuid == nextNode.NodeGuid)
                {
                    NexAction = action;
                    return;
                }
            }
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
            {
                return;
            }
            // SendOnce is passed straight to the controller together with the event keys.
            StatisticsController.ReportEvent(QuestData.EventKeys, QuestData.SendOnce);
            Debug.Log("Send Statistics");
            // A paused quest returns earlier and never reaches this point.
            FinishExecution();
        }
    }
}
