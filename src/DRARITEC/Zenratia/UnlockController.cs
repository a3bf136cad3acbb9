using System.Collections.Generic;
using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The entities (characters, weapons, pets) the player has unlocked. Unlocks made while a
    /// transaction is open are kept by CommitTransaction and taken back by AbortTransaction.
    /// </summary>
    public class UnlockController
    {
        private List<EntityIDs> _transaction;

        public List<EntityIDs> UnlockedEntities { get; } = new List<EntityIDs>();

        public void Unlock(EntityIDs entityId)
        {
            if (!UnlockedEntities.Contains(entityId))
            {
                UnlockedEntities.Add(entityId);
                _transaction?.Add(entityId);
                Debug.Log("Unlocked " + entityId);
            }
        }

        public void StartTransaction()
        {
            _transaction = new List<EntityIDs>();
        }

        public void CommitTransaction()
        {
            _transaction = null;
        }

        public void AbortTransaction()
        {
            if (_transaction != null)
            {
                UnlockedEntities.RemoveAll(_transaction.Contains);
            }
            _transaction = null;
        }
    }
}
