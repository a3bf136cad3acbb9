/*
 * Builds and drives the condition controllers of one condition container. Init resolves a
 * controller for each condition through the DI container and hooks its events. LateInit subscribes
 * them and runs their init checks, but only while the owning action is executing. Each time a
 * condition fires, flagged conditions refresh their state, and once every controller reports
 * fulfilled the container raises ConditionFullfilled with itself. Pausing and
 * UnsubscribeAllConditions detach controllers from their sources but keep them in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Data.Comparators;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions;
using NodeEditorFramework;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators
{
    /// <summary>
    /// Runtime side of one condition container: one controller per condition, named after it with
    /// "Controller". The container is met when all its conditions are; flagged ones are checked each
    /// time another of them is met.
    /// </summary>
    public class ContainerController : IConditionContainerCheck
    {
        [Dependency]
        public Container Container { get; set; }

        public event Action<ContainerController> ConditionFullfilled;
        public event Action ConditionStoreData;

        public bool IsConditionFullfilled { get; set; }
        public BaseQuestAction NexAction { get; set; }
        public ConditionContainer ConditionContainer { get; private set; }

        private readonly List<BaseConditionController> _conditions = new List<BaseConditionController>();
        private bool _isListening;
        private bool _isPaused;

        public void Init(ConditionContainer container, ValueConnectionKnob output)
        {
            ConditionContainer = container;
            foreach (var condition in container.Conditions)
            {
                // The type name is built from the condition's class; e.g.
                // QuestChangeStageCondition maps to QuestChangeStageConditionController in
                // BaseConditionController's namespace.
                var controller = (BaseConditionController)Container.Resolve(ControllerType(condition));
                controller.Init(condition);
                controller.ConditionFullfilled += OnConditionMet;
                controller.StoreData += OnConditionStoreData;
                _conditions.Add(controller);
            }
        }

        /// <summary>
        /// Starts listening while the owner's step runs; a container met before this one has ended
        /// it already.
        /// </summary>
        public void LateInit(BaseQuestAction owner, Quest quest)
        {
            if (!owner.IsCurrentlyExecuting)
                return;
            // Cleared on each run so that a result from an earlier run is not reused.
            IsConditionFullfilled = false;
            _isListening = true;
            // Every controller subscribes before any init check runs, because a check can fire and
            // complete the container.
            foreach (var condition in _conditions)
            {
                condition.LateInit();
                condition.Subscribe();
            }
            foreach (var condition in _conditions)
            {
                // If UnsubscribeAllConditions runs during a check, for example from a
                // ConditionFullfilled handler, _isListening turns false and the remaining checks
                // are skipped.
                if (_isListening)
                    condition.CheckOnInit();
            }
        }

        public void SetConditionsPaused(bool isPaused)
        {
            // Repeated calls with the same value return here, so repeated pause or resume calls do
            // not stack subscriptions.
            if (_isPaused == isPaused)
                return;
            _isPaused = isPaused;
            // The pause flag is recorded even when not listening, but controllers are
            // re-subscribed only while the step runs.
            if (!_isListening)
                return;
            foreach (var condition in _conditions)
            {
                if (isPaused)
                    condition.Unsubscribe();
                else
                    condition.Subscribe();
            }
        }

        public void UnsubscribeAllConditions()
        {
            _isListening = false;
            _conditions.ForEach(c => c.Unsubscribe());
        }

        public void OnConditionFullfilled()
        {
            IsConditionFullfilled = true;
            ConditionFullfilled?.Invoke(this);
        }

        public void OnConditionStoreData()
        {
            ConditionStoreData?.Invoke();
        }

        private void OnConditionMet(BaseConditionController met)
        {
            // Fires that arrive after UnsubscribeAllConditions are ignored.
            if (!_isListening)
                return;
            foreach (var flagged in _conditions.OfType<IFlaggedConditionController>().Where(f => f.FlaggedCondition.IsFlagged))
                flagged.CheckFlaggedCondition();
            if (_conditions.All(c => c.IsConditionFullfilled))
                OnConditionFullfilled();
        }

        private static Type ControllerType(Condition condition)
        {
            return Type.GetType(typeof(BaseConditionController).Namespace + "." + condition.GetType().Name + "Controller");
        }
    }
}
