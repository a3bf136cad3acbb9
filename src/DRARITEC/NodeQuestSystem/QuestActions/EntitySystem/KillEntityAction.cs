/*
 * Runs a kill-entity node. For each configured pair it kills one entity by GUID, all entities with
 * an id, or a given amount of them, then finishes in the same call. The next action is the one
 * whose node is attached to the node's output knob, matched by NodeGuid.
 */
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.Nodes;
using NodeEditorFramework;
using System.Collections.Generic;
using DRARITEC.EntitySystem;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.EntitySystem
{
    public class KillEntityAction : QuestAction<KillEntityQuestData, KillEntityNode>
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        public override Node BaseNode => Node;

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as KillEntityNode;
            QuestData = Node.QuestData;
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            var nextNode = Node.GetConnectedNode(Node.OutputKnob);
            // When nothing is connected, NexAction is left as it was and only a warning is logged.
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
                    // Stops at the first action whose node GUID matches.
                    return;
                }
            }
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
            {
                return;
            }
            Debug.Log("KillEntityAction");
            foreach (var entityAmountPair in QuestData.KillEntityPairs)
            {
                // When UseGuid is set, EntityId, IsAll and Amount are not consulted.
                if (entityAmountPair.UseGuid)
                {
                    EntitiesController.KillEntityOnLocation(entityAmountPair.Guid);
                }
                else
                {
                    if (entityAmountPair.IsAll)
                    {
                        EntitiesController.KillEntitiesOnLocation(entityAmountPair.EntityId);
                    }
                    else
                    {
                        // Example: EntityId with Amount 3 and IsAll false asks the controller to
                        // kill 3 entities of that id.
                        EntitiesController.KillEntitiesOnLocation(entityAmountPair.EntityId,entityAmountPair.Amount);

                    }
                }
            }
            // Reached only when the quest is not paused. A paused run neither kills anything nor
            // finishes.
            FinishExecution();
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }
    }
}
