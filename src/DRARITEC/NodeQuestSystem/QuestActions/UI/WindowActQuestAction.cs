/*
 * Performs window actions through the UI controller for a window-actions node, then finishes in
 * the same call. With IsAllWindows set, a single action is applied to all windows; otherwise each
 * id-action pair is applied in list order. The next action follows the node's output knob, matched
 * by NodeGuid.
 */
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data.UI;
using DRARITEC.NodeQuestSystem.Nodes.UI;
using DRARITEC.UI;
using NodeEditorFramework;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.UI
{
    public class WindowActQuestAction : QuestAction<WindowActionsData, WindowActionsNode>
    {
        [Dependency]
        public BaseUIController UiController { get; set; }

        public override Node BaseNode => Node;

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);

            Node = actionNode as WindowActionsNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();

            if (Quest.IsPaused)
            {
                return;
            }
            
            Debug.Log("Window Acts Action");
            // When IsAllWindows is set, WindowIdActionPairs is not read.
            if (QuestData.IsAllWindows)
            {
                UiController.DoAllWindowsAction(QuestData.AllWindowsAction);
            }
            else
            {
                foreach (var idActionPair in QuestData.WindowIdActionPairs)
                {
                    UiController.DoWindowAction(idActionPair.WindowAction, idActionPair.WindowId);
                }
            }
            // A paused quest returns earlier and never reaches FinishExecution.
            FinishExecution();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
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
    }
}
