/*
 * Holds the player's progress, settings, wallet and quests, each created empty for a new game. The
 * current quest and location are read straight from GameProgressState. IsLocationComplete walks
 * LocationsConfig from location to scenes to levels to quest ids, so LocationsConfig must be
 * injected before it is called. CompleteQuest and CompleteFreeGame change GameProgressState in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.Zenratia.Config;
using UnityDI;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The player's state as GameSaveController loads and saves it. The current quest and location are
    /// those of GameProgressState; a location is complete once the quests of all its levels are.
    /// </summary>
    public class UserState
    {
        [Dependency]
        public LocationsConfig LocationsConfig { get; set; }

        public GameProgressState GameProgressState { get; set; } = new GameProgressState();
        public SettingsState SettingsState { get; set; } = new SettingsState();
        public Wallet Wallet { get; set; } = new Wallet();
        public List<QuestData> PlayerQuests { get; set; } = new List<QuestData>();

        public QuestIDs CurrentSceneQuestId
        {
            get { return GameProgressState.CurrentSceneQuestId; }
        }

        public EntityIDs CurrentLocationType
        {
            get { return GameProgressState.CurrentLocationType; }
        }

        public bool IsLocationComplete(EntityIDs locationId)
        {
            // Collects the quest id of every level in every scene of each config entry that
            // matches the location.
            var quests = LocationsConfig.LocationsSettings.Where(l => l.LocationID == locationId)
                .SelectMany(l => l.Scenes).SelectMany(s => s.Levels).Select(l => l.QuestIDs).ToList();
            // A location with no levels in the config is never complete. For example, if the
            // levels have quests A and B and only A is completed, the result is false.
            return quests.Count > 0 && quests.All(GameProgressState.CompletedQuests.Contains);
        }

        public void CompleteQuest()
        {
            // The check keeps each quest in the list at most once, so winning the same level again
            // adds nothing.
            if (!GameProgressState.CompletedQuests.Contains(CurrentSceneQuestId))
            {
                GameProgressState.CompletedQuests.Add(CurrentSceneQuestId);
            }
        }

        public void CompleteFreeGame(EntityIDs locationId)
        {
            var tries = GameProgressState.Tries.FirstOrDefault(t => t.LocationId == locationId);
            if (tries == null)
            {
                // The first free game on a location creates its entry with Count 0, and the
                // increment below then makes it 1.
                tries = new TriesData { LocationId = locationId };
                GameProgressState.Tries.Add(tries);
            }
            tries.Count++;
        }

        public TriesData GetTriesData(EntityIDs locationId)
        {
            // For a location with no entry, this returns a new TriesData with Count 0. That object
            // is not added to Tries, so changes made to it are not kept.
            return GameProgressState.Tries.FirstOrDefault(t => t.LocationId == locationId) ?? new TriesData { LocationId = locationId };
        }
    }
}
