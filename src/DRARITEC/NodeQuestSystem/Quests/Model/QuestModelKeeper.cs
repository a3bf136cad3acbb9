using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    /// <summary>
    /// The models of all quests, loaded from Resources/QuestSystem.
    /// </summary>
    public class QuestModelKeeper : ScriptableObject
    {
        public List<QuestModel> QuestModels = new List<QuestModel>();
    }
}
