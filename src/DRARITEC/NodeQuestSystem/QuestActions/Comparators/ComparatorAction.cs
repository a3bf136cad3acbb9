/*
 * Runs a comparator node as a quest action that waits on condition containers and continues down
 * the branch of whichever container is fulfilled first. Init builds one ContainerController per
 * condition container, bound to the output port indexed by its ContainerCount, and
 * SetActionConnection resolves each port to the action whose node it leads to. StartExecution
 * marks this action as the quest's current one, and Execute late-initialises and subscribes the
 * controllers once per run. The first fulfilled controller sets NexAction, every controller drops
 * its condition subscriptions, and the action finishes, so the next run initialises them again.
 */
using DRARITEC.NodeQuestSystem.Nodes.Comparators;
using NodeEditorFramework;
using System.Collections.Generic;
using UnityDI;
using DRARITEC.NodeQuestSystem.Data.Comparators;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators
{
    public class ComparatorAction : QuestAction<ComparatorData, ComparatorNode>, States.IStateAction
    {
        [Dependency]
        public Container Container { get; set; }
        
        [Dependency]
        public ISaveSystem GameSaveController { get; set; }

        /// <summary>
        /// Holds one controller per entry of the node's ConditionContainers, in that order.
        /// InitContainers rebuilds it on each Init.
        /// </summary>
        private List<ContainerController> _containerControllers = new List<ContainerController>();
        public List<ContainerController> ContainerControllers { get { return _containerControllers; } }

        /// <summary>
        /// Set by LateInitContainers and cleared when a container is fulfilled, so the controllers
        /// are late-initialised at most once per execution.
        /// </summary>
        private bool _containersInitiated;

        public override Node BaseNode => Node;

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as ComparatorNode;
            QuestData = Node.QuestData;
            // SetActionConnection finds branches only through these controllers, so it has to run
            // after Init.
            InitContainers();
        }

        protected override void Execute()
        {
            base.Execute();
            // On a paused quest the containers are not late-initialised and no store-data handler
            // is attached.
            if (Quest.IsPaused)
            {
                return;
            }
            if (!_containersInitiated)
            {
                LateInitContainers();
            }
            Debug.Log("Comparator Action");
        }
        
        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            foreach (var controller in _containerControllers)
            {
                // Uses the same dynamic port index, ContainerCount, that InitContainers used when
                // binding this controller.
                var output = (ValueConnectionKnob)Node.dynamicConnectionPorts[controller.ConditionContainer.ContainerCount];
                var nextNode = Node.GetConnectedNode(output);
                if (nextNode == null)
                {
                    Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                    continue;
                }
                foreach (var action in actions)
                {
                    if (action.BaseNode.NodeGuid == nextNode.NodeGuid)
                    {
                        // Both the controller and this action get the matched target. After the
                        // loop, NexAction holds the last connected branch until a fulfilled
                        // container overwrites it.
                        NexAction = controller.NexAction = action;
                    }
                }
            }
        }

        public override void SetActionPaused(bool isPaused)
        {
            base.SetActionPaused(isPaused);
            for (var i = 0; i < _containerControllers.Count; i++)
            {
                // Pausing is passed down to the conditions of every controller.
                _containerControllers[i].SetConditionsPaused(isPaused);
            }
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        private void InitContainers()
        {
            _containerControllers = new List<ContainerController>();
            foreach (var container in Node.QuestData.ConditionContainers)
            {
                var controller = Container.Resolve<ContainerController>();
                var connectionOut = (ValueConnectionKnob)Node.dynamicConnectionPorts[container.ContainerCount];
                controller.Init(container, connectionOut);

                controller.ConditionFullfilled += OnContainerControllerConditionFullfilled;
                _containerControllers.Add(controller);
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls do not stack duplicate
        /// handlers on a controller.
        /// </summary>
        public void ReSubscribe()
        {
            foreach (var controller in _containerControllers)
            {
                controller.ConditionStoreData -= OnContainerControllerStoreData;
                controller.ConditionFullfilled -= OnContainerControllerConditionFullfilled;
                controller.ConditionStoreData += OnContainerControllerStoreData;
                controller.ConditionFullfilled += OnContainerControllerConditionFullfilled;
            }
        }

        private void LateInitContainers()
        {
            if (_containersInitiated)
            {
                return;
            }
            _containersInitiated = true;
            // Subscriptions are restored here because a fulfilled container removes its own
            // handlers.
            ReSubscribe();
            foreach (var controller in _containerControllers)
            {
                // Each controller receives this action and the resolved quest only after its
                // handlers are attached.
                controller.LateInit(this, Quest);
            }
        }

        /// <summary>
        /// When a controller asks to store data, this records the node's quest stage, sets the
        /// state to InProgress, then saves the game.
        /// </summary>
        private void OnContainerControllerStoreData()
        {
            QuestSystem.SetQuestStage(QuestData.QuestId, QuestData.QuestStage);
            QuestSystem.SetQuestState(QuestData.QuestId, QuestState.InProgress);
            GameSaveController.Save();
        }

        private void OnContainerControllerConditionFullfilled(ContainerController controller)
        {
            // The fulfilled controller's branch becomes the next action, replacing whatever
            // SetActionConnection left in NexAction.
            NexAction = controller.NexAction;
            controller.ConditionStoreData -= OnContainerControllerStoreData;
            controller.ConditionFullfilled -= OnContainerControllerConditionFullfilled;

            // Every controller stops listening to its conditions, not only the fulfilled one, so
            // no other branch can fire afterwards.
            foreach (var containerController in _containerControllers)
            {
                containerController.UnsubscribeAllConditions();
            }

            // Cleared so that a later StartExecution runs LateInitContainers again.
            _containersInitiated = false;

            FinishExecution();
        }

        /// <summary>
        /// Both values are read straight from the node's QuestData.
        /// </summary>
        public QuestStages QuestStage { get { return QuestData.QuestStage; } }
        public bool IsSaveActive { get { return QuestData.HasStorableData; } }
    }
}
