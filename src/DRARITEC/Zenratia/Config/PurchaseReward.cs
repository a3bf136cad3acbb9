using System.Collections.Generic;
using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.Zenratia.Config
{
    /// <summary>
    /// What buying the full version gives, loaded from Resources/Config/PurchaseReward.
    /// </summary>
    public class PurchaseReward : ScriptableObject
    {
        public List<EntityIDs> Entities = new List<EntityIDs>();
        public int Coins;
        public int Ore;
    }
}
