/*
 * Applies entity states for a set-entity-state node and finishes a few frames later. Each pair
 * picks its targets by GUID or by entity id. InSave decides whether SetStateScript is called on
 * live controllers, or CurrentState and RunStateImmediate are written on saved models. Completion
 * goes through OnAsyncOperationComplete, which is driven by a UniRx frame timer.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Nodes;
using NodeEditorFramework;
using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem.Models;
using UnityDI;
using UniRx;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.EntitySystem
{
    public class SetEntityStateAction : QuestAction<SetEntityStateQuestData, SetEntityStateNode>, IAsyncQuestAction
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        public override Node BaseNode => Node;

        /// <summary>
        /// This override has no initialiser, so it starts false, unlike the base default of true,
        /// until Execute sets it.
        /// </summary>
        public override bool CanBeSkipped { get; set; }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as SetEntityStateNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
            {
                return;
            }
            Debug.Log("SetEntityStateAction");
            foreach (var idStatePair in QuestData.EntityIdStatePairs)
            {
                if (!idStatePair.InSave)
                {
                    var entities = new List<BaseEntityController>();
                    if (idStatePair.UseGuid)
                    {
                        // A GUID selects a single entity, wrapped in a list so that both cases
                        // share the loop below.
                        entities.Add(EntitiesController.GetEntityOnLocation(idStatePair.Guid));
                    }
                    else
                    {
                        entities = EntitiesController.GetEntitiesOnLocation(idStatePair.EntityId);
                    }

                    foreach (var entity in entities)
                    {
                        entity.SetStateScript(idStatePair.EntitiesState, idStatePair.IsImmediate);
                    }
                }
                else
                {
                    var models = new List<EntityFullModel>();
                    if (idStatePair.UseGuid)
                    {
                        models.Add(EntitiesController.GetEntityFromSave(idStatePair.Guid));
                    }
                    else
                    {
                        models = EntitiesController.GetEntitiesFromSave(idStatePair.EntityId);
                    }

                    foreach (var model in models)
                    {
                        // Only the saved model's fields change here; no entity controller is
                        // called.
                        model.CurrentState = idStatePair.EntitiesState;
                        model.RunStateImmediate = idStatePair.IsImmediate;
                    }
                }
            }
            // From this point on, the action may be skipped.
            CanBeSkipped = true;
            // Waits five end-of-frame ticks before finishing, so the next action starts only after
            // that delay. The timer runs only because Subscribe is called.
            Observable.TimerFrame(5, FrameCountType.EndOfFrame).DoOnCompleted(OnAsyncOperationComplete).Subscribe();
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
            FinishExecution();
        }
    }
}
