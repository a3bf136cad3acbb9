/*
 * Starts collecting a count of items for a quest and window, optionally keyed by a guid. Events
 * fire for each item and when all are collected.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.UI;
using UnityDI;

namespace DRARITEC.NodeQuestSystem {

    public interface ICollectItemsWrapper : IDependent {
        void InitCollect(QuestIDs questId, WindowId sceneId, EntityIDs itemsToCollect, int count, string guid, bool useGuid);
        
        event Action AllItemsCollected;
        event Action ItemCollected;
    }
    
}
