using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// One condition of a comparator's container. Conditions of different kinds share a container's
    /// list, so each is an asset of its own type. A storable one saves the comparator's stage when
    /// met.
    /// </summary>
    public abstract class Condition : ScriptableObject, IStorableCondition
    {
        [SerializeField]
        private bool _isStorable;

        public bool IsStorable
        {
            get { return _isStorable; }
            set { _isStorable = value; }
        }
    }
}
