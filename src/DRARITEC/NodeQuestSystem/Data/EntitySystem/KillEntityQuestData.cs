/*
 * The kill targets of one quest step, each pair choosing by GUID, all of an id or an amount.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    [Serializable]
    public class KillEntityQuestData : QuestData
    {
        public List<EntityAmountPair> KillEntityPairs = new List<EntityAmountPair>();
    }
}
