using System;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Runtime side of one condition: it listens to the game's events between Subscribe and
    /// Unsubscribe and reports when its condition is met. Met storable conditions ask first for the
    /// quest to be saved.
    /// </summary>
    public abstract class BaseConditionController : IConditionCheck, IStorableConditionController
    {
        public bool IsConditionFullfilled { get; set; }
        public event Action<BaseConditionController> ConditionFullfilled;
        public event Action StoreData;

        protected Condition Condition { get; private set; }

        /// <summary>
        /// Events counted since the wait began.
        /// </summary>
        protected int Counter;

        public IStorableCondition StorableCondition => Condition;

        public void Init(Condition condition)
        {
            Condition = condition;
        }

        /// <summary>
        /// Begins a new wait; the condition listens after Subscribe.
        /// </summary>
        public virtual void LateInit()
        {
            IsConditionFullfilled = false;
            Counter = 0;
        }

        public abstract void Subscribe();

        public abstract void Unsubscribe();

        /// <summary>
        /// Checks, once all conditions of the container listen, what already holds.
        /// </summary>
        public virtual void CheckOnInit()
        {
        }

        public void OnConditionFullfilled()
        {
            if (IsConditionFullfilled)
                return;
            IsConditionFullfilled = true;
            if (Condition.IsStorable)
                OnStoreData();
            ConditionFullfilled?.Invoke(this);
        }

        public void OnStoreData()
        {
            StoreData?.Invoke();
        }

        /// <summary>
        /// Whether the entity is the one a condition names by GUID or, without useGuid, by id.
        /// </summary>
        protected static bool IsEntity(EntityFullModel entity, bool useGuid, string guid, EntityIDs entityId)
        {
            return useGuid ? entity.EntitiyGuid == guid : entity.DataModel.EntityId == entityId;
        }
    }
}
