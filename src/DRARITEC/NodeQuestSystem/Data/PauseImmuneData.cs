using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data
{
    /// <summary>
    /// Entities that a pause does not stop (IsImmune) or that it stops again.
    /// </summary>
    [Serializable]
    public class PauseImmuneData : QuestData
    {
        public bool IsImmune;
        public List<EntityIDs> EntityIDs = new List<EntityIDs>();
    }
}
