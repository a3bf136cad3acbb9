using UnityEngine;
using UnityDI;
using DRARITEC.NodeQuestSystem.Quests.Model;
using NodeEditorFramework;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Nodes;
using System.Linq;
using System;

namespace DRARITEC.NodeQuestSystem.QuestActions
{
    /// <summary>
    /// Base for one quest step built from an editor node. Init finds the quest, StartExecution
    /// marks it current, and SetActionConnection links the step that follows.
    /// </summary>
    public abstract class BaseQuestAction : IDependent
    {
        [Dependency]
        public IQuestSystem QuestSystem { get; set; }

        /// <summary>
        /// Defaults to false here and is never read in this file.
        /// </summary>
        public virtual bool IsDefferedConnection { get; set; } = false;

        protected Quest Quest;

        protected BaseQuestAction NexAction { get; set; }

        /// <summary>
        /// Возвращает ссылку на базовую ноду.
        /// </summary>
        /// <value>The base node.</value>
        public abstract Node BaseNode { get; }

        /// <summary>
        /// Read-only view of NexAction; it stays null until SetActionConnection finds a matching
        /// node.
        /// </summary>
        public BaseQuestAction NextQuestAction
        {
            get { return NexAction; }
        }
        public bool IsPaused { get; private set; }
        public bool IsCurrentlyExecuting { get; private set; }
        public virtual bool CanBeSkipped { get; set; } = true;

        public void SetNexAction(BaseQuestAction action)
        {
            NexAction = action;
        }

        /// <summary>
        /// Init определяет Quest, для которого action запущено.
        /// Нужно перебрать таким образом весь список всех существующих quests, извлечь идентификационный номер из каждого
        /// и сравнить его с Quest ID нода, который был передан
        /// </summary>
        /// <param name="actionNode">Action node.</param>
        public virtual void Init(Node actionNode)
        {
            // A node that is not a BaseQuestNode leaves Quest unset; Execute and StartExecution
            // then only log an error.
            var node = actionNode as BaseQuestNode;

            if (node != null)
            {
                // Takes the first quest whose id matches; with no match Quest stays null.
                Quest = QuestSystem.Quests.FirstOrDefault(x => x.QuestData.QuestId == node.QuestId);
            }
        }

        protected virtual void Execute()
        {
            if (Quest == null)
            {
                Debug.LogError("Can't get quest!Node: " + BaseNode.Title + ", GUID: " + BaseNode.NodeGuid);
            }
        }

        /// <summary>
        /// The missing-quest error is only logged, so the step is still registered as the quest's
        /// current action.
        /// </summary>
        public virtual void StartExecution()
        {
            if (Quest == null)
            {
                Debug.LogError("Can't get quest!Node: " + BaseNode.Title + ", GUID: " + BaseNode.NodeGuid);
            }
            IsCurrentlyExecuting = true;
            QuestSystem.SetQuestCurrentAction(Quest, this);
        }

        public virtual void FinishExecution()
        {
            IsCurrentlyExecuting = false;
        }

        /// <summary>
        /// Наследуется от интерфейса IDependent, не имеет другого смысла
        /// </summary>
        public virtual void OnInjected()
        {
        }

        /// <summary>
        /// Only stores the flag; subclasses that own child listeners override this to pass the
        /// pause on.
        /// </summary>
        public virtual void SetActionPaused(bool isPaused)
        {
            IsPaused = isPaused;
        }

        public override string ToString()
        {
            // Throws if Quest was never resolved.
            return $"Quest id: {Quest.QuestData.QuestId} Action type: {GetType().Name}";
        }

        /// <summary>
        /// Устанавливает действия, которые будут выполнены, после завершения текущего
        /// </summary>
        public abstract void SetActionConnection(List<BaseQuestAction> actions);
    }
}
