/*
 * Holds the serializable state of one built quest: its data and model, its linked actions, the
 * action now current, and the running, pause and skip flags that QuestSystem reads.
 */
using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.Quests.Model;

namespace DRARITEC.NodeQuestSystem
{
    [Serializable]
    public class Quest
    {
        public bool IsCurrentlyRunning { get; set; }
        
        public QuestModel QuestModel;
        public QuestData QuestData;

        public List<BaseQuestAction> QuestActions;

        public BaseQuestAction CurrentAction;

        public Boolean IsPaused;

        public Boolean IsSkipping;
    }
}
