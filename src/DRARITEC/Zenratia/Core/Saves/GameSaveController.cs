using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.Quests.Model;
using Newtonsoft.Json;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Zenratia.Core.Saves
{
    /// <summary>
    /// Saves the game to PlayerPrefs: the records of the player's quests. Load reads them back into
    /// PlayerQuests; a new game holds the tutorial quests, not yet started.
    /// </summary>
    public class GameSaveController : ISaveSystem
    {
        [Dependency]
        public IQuestSystem QuestSystem { get; set; }

        [Dependency]
        public QuestModelKeeper QuestModelKeeper { get; set; }

        public List<QuestData> PlayerQuests { get; private set; } = new List<QuestData>();

        public void Save(Action onComplete = null)
        {
            PlayerPrefs.SetString(SaveKey.PlayerQuests.ToString(), JsonConvert.SerializeObject(QuestSystem.QuestPairs));
            PlayerPrefs.Save();
            onComplete?.Invoke();
        }

        public void Load(Action onComplete = null)
        {
            var saved = PlayerPrefs.GetString(SaveKey.PlayerQuests.ToString(), null);
            PlayerQuests = saved != null
                ? JsonConvert.DeserializeObject<List<QuestData>>(saved)
                : QuestModelKeeper.QuestModels.Where(x => x.QuestType == QuestTypes.Tutorial).Select(x => new QuestData { QuestId = x.QuestId }).ToList();
            onComplete?.Invoke();
        }
    }
}
