/*
 * Runtime side of an AdderNode. Init binds the node and its data, and SetActionConnection finds
 * the action whose node sits on the output knob. StartExecution runs Execute straight away, which
 * finishes at once unless the quest is paused.
 */
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data.Adders;
using DRARITEC.NodeQuestSystem.Nodes.Adders;
using NodeEditorFramework;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Adders
{
    /// <summary>
    /// Joins quest branches: whichever input reaches it, it passes on to its one output at once.
    /// </summary>
    public class AdderAction : QuestAction<AdderData, AdderNode>
    {
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            // actionNode has to be an AdderNode; otherwise the cast gives null and the next line
            // throws.
            Node = actionNode as AdderNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            // While the quest is paused, this step is left unfinished.
            if (Quest.IsPaused)
                return;
            Debug.Log("Adder Action");
            FinishExecution();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            // If nothing is wired to the output, a warning is logged and NexAction stays unset.
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            foreach (BaseQuestAction action in actions)
            {
                // Actions are matched by node GUID. The first match wins, and if none matches,
                // NexAction keeps its earlier value.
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
    }
}
