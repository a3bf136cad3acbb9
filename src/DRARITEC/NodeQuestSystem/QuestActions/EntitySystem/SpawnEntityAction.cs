/*
 * Spawns a configured number of entities across spawner controllers for a spawn node, optionally
 * killing the spawners' earlier children first, then finishes in the same call. The remaining
 * count is set by Init and lowered by each spawner's result, so spawners are filled in list order
 * until the count is used up.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Nodes;
using NodeEditorFramework;
using System.Collections.Generic;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.EntitySystem
{
    public class SpawnEntityAction : QuestAction<SpawnEntityQuestData, SpawnEntityNode>
    {
        [Dependency] public IEntitiesController EntitiesController { get; set; }

        public override Node BaseNode => Node;

        /// <summary>
        /// Holds the count still to spawn. It starts at QuestData.Count in Init and is not reset by
        /// Execute, so a second run asks only for what the first left over.
        /// </summary>
        private int _entitiesToSpawnCount;

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as SpawnEntityNode;
            QuestData = Node.QuestData;

            _entitiesToSpawnCount = QuestData.Count;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
            {
                return;
            }
            Debug.Log("SpawnEntityAction");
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
                    var childs = EntitiesController.GetChildEntitiesOnLocation(spawner.BaseModel.EntitiyGuid);
                    foreach (var child in childs)
                    {
                        child.Kill();
                    }
                }
            }
            
            foreach (var spawner in spawners)
            {
                if (spawner is ISpawnerController)
                {
                    // Example: with Count 5, if the first spawner returns 3, the second is asked
                    // for 2. If it returns 2, the count reaches 0 and any later spawners are asked
                    // for 0.
                    int spawnedItem = (spawner as ISpawnerController).SpawnItems(QuestData.EntityToSpawn, _entitiesToSpawnCount);
                    _entitiesToSpawnCount -= spawnedItem;
                }
            }
            // A count above zero means the spawners together fell short. It is logged, but the
            // action still finishes.
            if (_entitiesToSpawnCount > 0)
            {
                Debug.LogError("SpawnEntityAction не заспавнил все предметы! Проверьте количество предметов, якорей и спавнеров!");
            }
            CanBeSkipped = true;
            FinishExecution();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            // When nothing is connected to the output knob, NexAction is left as it was.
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
