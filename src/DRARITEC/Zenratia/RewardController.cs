using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The rewards for winning a level, per location, from the table Resources/Config/LevelRewards; a
    /// location the table lacks gives nothing.
    /// </summary>
    public class RewardController
    {
        private const string RewardsPath = "Config/LevelRewards";

        public LevelComplitingReward GetRewardForLevel(EntityIDs locationId)
        {
            var rewards = JsonConvert.DeserializeObject<List<LevelComplitingReward>>(Resources.Load<TextAsset>(RewardsPath).text);
            return rewards.FirstOrDefault(r => r.LocationId == locationId) ?? new LevelComplitingReward { LocationId = locationId };
        }
    }
}
