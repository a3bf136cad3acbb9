/*
 * The states one quest step assigns, one pair per entity or saved model; Clone copies each pair.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    [Serializable]
    public class SetEntityStateQuestData : QuestData
    {
        public List<EntityIdStatePair> EntityIdStatePairs = new List<EntityIdStatePair>();
    }
}
