/*
 * Spawns one entity from each spawner controller for a spawn node and places it over a target
 * entity, over a named GameObject, or at the origin, plus an offset. Spawners are found by GUID or
 * by id. With DestroyPrevEntities set, their child entities are killed first. After each spawn,
 * the newest entity of the spawned type on the location is moved, and the action finishes in the
 * same call.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Nodes;
using NodeEditorFramework;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.EntitySystem
{
    public class SpawnControllerEntityAction : QuestAction<SpawnControllerEntityQuestData, SpawnControllerEntityNode>
    {
        [Dependency] public IEntitiesController EntitiesController { get; set; }

        public override Node BaseNode => Node;

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as SpawnControllerEntityNode;
            QuestData = Node.QuestData;
        }


        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
            {
                return;
            }
            Debug.Log("SpawnControllerEntityAction");
            // Holds either a single GUID lookup or every entity with SpawnerId.
            var spawners = new List<BaseEntityController>();
            if (QuestData.UseGuid)
            {
                spawners.Add(EntitiesController.GetEntityOnLocation(QuestData.SpawnerGuid));
            }
            else
            {
                spawners = EntitiesController.GetEntitiesOnLocation(QuestData.SpawnerId);
            }
            if (QuestData.DestroyPrevEntities)
            {
                foreach (var spawner in spawners)
                {
                    // Children are looked up by each spawner's own GUID, so only entities linked
                    // to these spawners are killed.
                    var childs = EntitiesController.GetChildEntitiesOnLocation(spawner.BaseModel.EntitiyGuid);
                    foreach (var child in childs)
                    {
                        child.Kill();
                    }
                }
            }
            
            foreach (var spawner in spawners)
            {
                // Entities that are not an ISpawnerController are skipped without any message.
                if (spawner is ISpawnerController)
                {
                    // Asks for exactly one item; the return value is the number actually spawned.
                    int spawnedItem = (spawner as ISpawnerController).SpawnItems(QuestData.EntityToSpawn, 1);
                    // Stays at Vector3.zero when no target is configured or the named GameObject
                    // is not found.
                    Vector3 spawnOverPosition = Vector3.zero;
                    // A spawned entity is added last to the location's list, so the last one with
                    // EntityToSpawn is the one this spawner has just made.
                    BaseEntityController entity = EntitiesController.GetEntitiesOnLocation(QuestData.EntityToSpawn).LastOrDefault();

                    // A target entity id takes precedence over the GameObject name.
                    if (QuestData.SpawnOverEntityId != EntityIDs.None)
                    {
                        var spawnOver = EntitiesController.GetEntityOnLocation(QuestData.SpawnOverEntityId);
                        // With IsScreenPosiiton set, the target's world position is converted to
                        // screen coordinates by the main camera; otherwise the world position is
                        // used as it is.
                        spawnOverPosition = QuestData.IsScreenPosiiton
                            ? Camera.main.WorldToScreenPoint(spawnOver.transform.position)
                            : spawnOver.transform.position;
                    }
                    else if (!string.IsNullOrEmpty(QuestData.SpawnOverGameObjectName))
                    {
                        // GameObject.Find searches active objects by name and returns the first
                        // match.
                        var spawnOver = GameObject.Find(QuestData.SpawnOverGameObjectName);
                        if (spawnOver)
                        {
                            spawnOverPosition = spawnOver.transform.position;
                        }
                        else
                        {
                            Debug.LogError($"GameObject {QuestData.SpawnOverGameObjectName} not found");
                        }
                    }

                    // Example: target at (2,0,5) with offset (0,1,0) gives (2,1,5). Nothing is
                    // moved when nothing was spawned.
                    if (spawnedItem == 1)
                    {
                        entity.transform.position = spawnOverPosition + QuestData.PositionOffset;
                    }
                    else
                    {
                       // The message names the type that was not spawned and asks to check the
                       // counts of items, anchors and spawners.
                       Debug.LogError($"SpawnEntityAction не заспавнил {QuestData.EntityToSpawn.ToString()}! " +
                                       "Проверьте количество предметов, якорей и спавнеров!");
                    }
                }
            }
            // Finishes even when a spawn failed; such failures are only logged.
            FinishExecution();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // The next action is the one whose node is attached to the output knob; the first
            // action with a matching NodeGuid wins.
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
    }
}
