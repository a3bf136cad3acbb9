/*
 * Holds one entry of the quest run order, naming its quest.
 */
using System;
using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.Zenratia.Config
{
    [Serializable]
    public class QuestRunOptions
    {
        public QuestIDs QuestId;
    }
}
