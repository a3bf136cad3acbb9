using System.Collections.Generic;
using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The entities (characters, weapons, pets) the player has unlocked.
    /// </summary>
    public class UnlockController
    {
        public List<EntityIDs> UnlockedEntities { get; } = new List<EntityIDs>();

        public void Unlock(EntityIDs entityId)
        {
            if (!UnlockedEntities.Contains(entityId))
            {
                UnlockedEntities.Add(entityId);
                Debug.Log("Unlocked " + entityId);
            }
        }
    }
}
