/*
 * Entities whose current state one quest step starts, each pair choosing whether the step waits.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    [Serializable]
    public class StartEntityStateExecutionQuestData : QuestData
    {
        public List<EntityExecutionPair> EntityExecutionPairs = new List<EntityExecutionPair>();
    }
}
