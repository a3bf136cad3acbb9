/*
 * Each state is stored as JSON under its own PlayerPrefs key, and a key never written is seeded
 * from a new-game factory. Save writes only the quests and flushes at once. The other save methods
 * set one key each and are flushed by CommitSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.Zenratia.Config;
using DRARITEC.Zenratia.Currency;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Zenratia.Core.Saves
{
    /// <summary>
    /// Saves the game to PlayerPrefs under the SaveKey names, enums by name: the records of the player's
    /// quests, the progress, the settings, the wallet and the unlocked equipment. Load reads them back into
    /// UserState and commits them; a new game holds the tutorial quests, not yet started, and stands at
    /// the first quest of the run order.
    /// </summary>
    public class GameSaveController : ISaveSystem
    {
        [Dependency]
        public IQuestSystem QuestSystem { get; set; }

        [Dependency]
        public QuestModelKeeper QuestModelKeeper { get; set; }

        [Dependency]
        public UserState UserState { get; set; }

        [Dependency]
        public UnlockController UnlockController { get; set; }

        [Dependency]
        public QuestsRunOrderConfig QuestsRunOrderConfig { get; set; }

        /// <summary>
        /// Reads through to UserState, so it shows what Load set.
        /// </summary>
        public List<QuestData> PlayerQuests
        {
            get { return UserState.PlayerQuests; }
        }

        public void Save(Action onComplete = null)
        {
            // Stores the quest system's pairs under the key that Load reads into
            // UserState.PlayerQuests.
            PlayerPrefs.SetString(SaveKey.PlayerQuests.ToString(), JsonConvert.SerializeObject(QuestSystem.QuestPairs, new StringEnumConverter()));
            PlayerPrefs.Save();
            onComplete?.Invoke();
        }

        public void Load(Action onComplete = null)
        {
            // A new game gets one record per tutorial quest model, holding only its id.
            UserState.PlayerQuests = Read(SaveKey.PlayerQuests,
                () => QuestModelKeeper.QuestModels.Where(x => x.QuestType == QuestTypes.Tutorial).Select(x => new QuestData { QuestId = x.QuestId }).ToList());
            // A new game needs at least one entry in the run order, since it starts at Options[0].
            UserState.GameProgressState = Read(SaveKey.GameProgressState,
                () => new GameProgressState { CurrentSceneQuestId = QuestsRunOrderConfig.Options[0].QuestId });
            UserState.SettingsState = Read(SaveKey.SettingsState, () => new SettingsState());
            // The wallet is stored in its serializable form and turned back into a MoneyPack; a
            // new game starts with zero coins and zero ore.
            UserState.Wallet.Money = MoneyPack.FromSerializable(Read(SaveKey.Wallet, () => new SerializableMoneyPack()));
            // The list is cleared and refilled in place, so holders of this list see the loaded
            // ids.
            UnlockController.UnlockedEntities.Clear();
            UnlockController.UnlockedEntities.AddRange(Read(SaveKey.Equipment, () => new List<EntityIDs>()));
            // Committing makes the loaded state the point that Revert returns to.
            UserState.GameProgressState.Commit();
            UserState.Wallet.Commit();
            Debug.Log("Game loaded at " + UserState.CurrentSceneQuestId + " with " + UserState.Wallet.Money.Coins + " coins and " + UserState.Wallet.Money.Ore + " ore");
            onComplete?.Invoke();
        }

        public void SaveGameProgresState()
        {
            // Only sets the key; CommitSave or Save writes it to disk.
            Write(SaveKey.GameProgressState, UserState.GameProgressState);
        }

        public void SaveEquipment()
        {
            Write(SaveKey.Equipment, UnlockController.UnlockedEntities);
        }

        public void SaveWallet()
        {
            // Saved as a SerializableMoneyPack, the form that Load reads back.
            Write(SaveKey.Wallet, UserState.Wallet.Money.ToSerializable());
        }

        public void CommitSave()
        {
            PlayerPrefs.Save();
        }

        private static T Read<T>(SaveKey key, Func<T> newGame)
        {
            // With null as the default, only a key that was never set falls back to the new-game
            // factory.
            var saved = PlayerPrefs.GetString(key.ToString(), null);
            return saved != null ? JsonConvert.DeserializeObject<T>(saved) : newGame();
        }

        private static void Write(SaveKey key, object state)
        {
            // Enums are written by name, and Json.NET reads names back into enum values.
            PlayerPrefs.SetString(key.ToString(), JsonConvert.SerializeObject(state, new StringEnumConverter()));
        }
    }
}
