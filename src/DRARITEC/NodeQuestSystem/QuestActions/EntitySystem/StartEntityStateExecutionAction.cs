/*
 * Starts the current state of chosen entities and, where asked, waits for them to report finishing
 * before the node completes. Execute waits two end-of-frame ticks. OnAsyncOperationComplete then
 * subscribes to the controller's finish event and calls StartCurrentStateExecution on every
 * targeted entity. Each finish event decrements the Amount of the first matching pair, and once
 * every WaitForEnd pair is at zero or below, the handler unsubscribes and the action finishes.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.Nodes;
using NodeEditorFramework;
using UnityDI;
using UniRx;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.EntitySystem
{
    public class StartEntityStateExecutionAction : QuestAction<StartEntityStateExecutionQuestData,
        StartEntityStateExecutionNode>, IAsyncQuestAction
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        public override Node BaseNode => Node;

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as StartEntityStateExecutionNode;
            // Works on Clone() of the node data, because OnEntityStateFinishExecution decrements
            // Amount on these pairs.
            QuestData = (StartEntityStateExecutionQuestData)Node.QuestData.Clone();
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
            {
                return;
            }
            
            // Subscribe starts the two-frame timer; the states are started only when it completes.
            Observable.TimerFrame(2, FrameCountType.EndOfFrame).DoOnCompleted(OnAsyncOperationComplete).Subscribe();
        }

        private void OnEntityStateFinishExecution(EntityFullModel entityFullModel, EntitiesStates entitiesStates)
        {
            //Используем all, так как 'или' нам не подходит
            
            var executionPair = QuestData.EntityExecutionPairs.FirstOrDefault(x =>
                x.EntityId == entityFullModel.DataModel.EntityId && !x.UseGuid ||
                x.UseGuid && x.Guid == entityFullModel.EntitiyGuid);
            
            // A pair matches by entity id when UseGuid is false, or by GUID when it is true.
            // Finish events from entities with no matching pair change nothing.
            if (executionPair != null)
            {
                // Example: a pair with Amount 2 needs two finish events from its entities before
                // it counts as done.
                executionPair.Amount--;
            }
            
            // Pairs without WaitForEnd never block completion, whatever their Amount.
            if (QuestData.EntityExecutionPairs.Where(
                x => x.WaitForEnd).All(
                x => x.Amount <= 0))
            {
                EntitiesController.EntityStateFinishExecution -= OnEntityStateFinishExecution;
                FinishExecution();
            }
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            var nextNode = Node.GetConnectedNode(Node.OutputKnob);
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

        public void OnAsyncOperationComplete()
        {
            // Subscribes before starting the states, so an entity that finishes inside
            // StartCurrentStateExecution is still counted.
            EntitiesController.EntityStateFinishExecution += OnEntityStateFinishExecution;
            foreach (var executionPair in QuestData.EntityExecutionPairs)
            {
                var entities = new List<BaseEntityController>();
                if (executionPair.UseGuid)
                {
                    entities.Add(EntitiesController.GetEntityOnLocation(executionPair.Guid));
                }
                else
                {
                    entities = EntitiesController.GetEntitiesOnLocation(executionPair.EntityId).ToList();
                }

                foreach (var entity in entities)
                {
                    entity.StartCurrentStateExecution();
                }
            }
            // When no pair waits, the handler is removed at once and the action completes without
            // waiting for any event.
            if (QuestData.EntityExecutionPairs.All(x => !x.WaitForEnd))
            {
                EntitiesController.EntityStateFinishExecution -= OnEntityStateFinishExecution;
                FinishExecution();
            }
        }
    }
}
