/*
 * Declares the quest system's public surface: the quest list, the canvases and the saved quest
 * data. Four setters change a quest's state, stage, current action and pause flag, and four events
 * carry matching argument types. Initialization and start methods take completion callbacks.
 */
using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem {

    public interface IQuestSystem {

        List<Quest> Quests { get; }
        List<QuestSystemCanvasType> QuestsCanvases { get; }

        List<QuestData> QuestPairs { get; }
        
        event Action<Quest, QuestState> QuestStateChanged;
        event Action<Quest, QuestStages> QuestStageChanged;
        event Action<Quest, BaseQuestAction> QuestCurrentActionChanged;
        event Action<Quest, bool> QuestSetPause;
        
        void SetQuestState(QuestIDs questId, QuestState questState);
        void SetQuestStage(QuestIDs questId, QuestStages questStage);
        void SetQuestCurrentAction(QuestIDs questId, BaseQuestAction questAction);
        /// <summary>
        /// This overload takes the Quest object itself instead of its id.
        /// </summary>
        void SetQuestCurrentAction(Quest quest, BaseQuestAction questAction);
        void SetQuestPaused(QuestIDs questId, bool isPaused);

        void InitQuests(List<QuestData> questStates, Action onCompleted);

        void StartPlayerQuests(Action onComplete, List<QuestData> questStates);

        void StartQuest(Action onComplete, QuestIDs questId, QuestStages stage);
    }
}
