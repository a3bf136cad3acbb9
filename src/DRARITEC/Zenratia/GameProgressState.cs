using System.Collections.Generic;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using Newtonsoft.Json;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The player's way through the game: the level being played, the quests completed, the free games
    /// won, the full version and the grade levels. Revert returns to the last Commit.
    /// </summary>
    public class GameProgressState
    {
        private static readonly JsonSerializerSettings ReplaceSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        private string _committed = "{}";

        public EntityIDs CurrentLocationType { get; set; }
        public QuestIDs CurrentSceneQuestId { get; set; }
        public bool IsFullVersionPurchased { get; set; }
        public List<QuestIDs> CompletedQuests { get; set; } = new List<QuestIDs>();
        public List<TriesData> Tries { get; set; } = new List<TriesData>();
        public Dictionary<EntityIDs, int> GradeLevels { get; set; } = new Dictionary<EntityIDs, int>();

        public void Commit()
        {
            _committed = JsonConvert.SerializeObject(this);
        }

        public void Revert()
        {
            JsonConvert.PopulateObject(_committed, this, ReplaceSettings);
        }
    }
}
