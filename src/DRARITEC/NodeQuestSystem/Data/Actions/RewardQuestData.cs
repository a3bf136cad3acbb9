using System;
using DRARITEC.CurrencySystem;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// The currency reward and, with IsPresentObject, an object given as a present.
    /// </summary>
    [Serializable]
    public class RewardQuestData : QuestData
    {
        public CurrencyId Currency;
        public int Value;
        public bool IsPresentObject;
        public GameObject PresentObject;
    }
}
