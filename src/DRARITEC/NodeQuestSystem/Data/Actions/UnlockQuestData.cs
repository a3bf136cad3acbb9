/*
 * The entity ids one quest step unlocks; Clone gives a copy its own list, so node copies never
 * share it.
 */
using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    [Serializable]
    public class UnlockQuestData : QuestData
    {
        public List<EntityIDs> EntitiesToUnlock = new List<EntityIDs>();
    }
}
