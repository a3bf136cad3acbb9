using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met while EntityCount of the entities (or of any entities) stay in the trigger. A flagged
    /// one is checked only when another condition of its container is met.
    /// </summary>
    public class TriggerStayCondition : Condition, IFlaggedCondition
    {
        [SerializeField]
        private bool _isFlagged;

        public bool UseTriggerGuid;
        public EntityIDs TriggerId;
        public string TriggerGuid;
        public string TriggerGameObjectName;
        public bool IsAnyEntity;
        public int EntityCount;
        public bool UseEntityGuid;
        public EntityIDs EntityId;
        public string EntityGuid;
        public string EntityGameObjectName;

        public bool IsFlagged
        {
            get { return _isFlagged; }
            set { _isFlagged = value; }
        }
    }
}
