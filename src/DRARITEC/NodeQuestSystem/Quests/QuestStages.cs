/*
 * A string-backed value type that stands in for an enum of quest stages. New stages are added as
 * static fields. The private name is the only serialized state, through Unity's SerializeField and
 * Json.NET's JsonProperty. Equality, hashing and both operators all go through ToString, so any
 * copy carrying the same name is the same stage.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Quests
{
    /// <summary>
    /// Stages of the quests, named "{QuestIDs}_{Stage}". Not an enum: the values are the public static
    /// fields, read by reflection, and equal when their names are.
    /// </summary>
    [Serializable]
    public struct QuestStages : IEquatable<QuestStages>
    {
        /// <summary>
        /// A default(QuestStages), e.g. from an uninitialised field, has a null _name; ToString
        /// reports it as "None", so it equals None.
        /// </summary>
        public static QuestStages None = new QuestStages("None");
        public static QuestStages QUEST1_Start = new QuestStages("QUEST1_Start");
        public static QuestStages QUEST1_Talk = new QuestStages("QUEST1_Talk");
        public static QuestStages QUEST1_Finish = new QuestStages("QUEST1_Finish");
        public static QuestStages QUEST2_Start = new QuestStages("QUEST2_Start");
        public static QuestStages QUEST2_Spawned = new QuestStages("QUEST2_Spawned");
        public static QuestStages QUEST2_Finish = new QuestStages("QUEST2_Finish");
        public static QuestStages QUEST3_Start = new QuestStages("QUEST3_Start");
        public static QuestStages QUEST3_Finish = new QuestStages("QUEST3_Finish");
        public static QuestStages QUEST4_Start = new QuestStages("QUEST4_Start");
        public static QuestStages QUEST4_Watch = new QuestStages("QUEST4_Watch");
        public static QuestStages QUEST23_Start = new QuestStages("QUEST23_Start");
        public static QuestStages QUEST23_Finish = new QuestStages("QUEST23_Finish");
        public static QuestStages QUEST62_Start = new QuestStages("QUEST62_Start");
        public static QuestStages QUEST62_Finish = new QuestStages("QUEST62_Finish");
        public static QuestStages QUEST5_Start = new QuestStages("QUEST5_Start");
        public static QuestStages QUEST5_Finish = new QuestStages("QUEST5_Finish");

        [SerializeField, JsonProperty]
        private string _name;

        private QuestStages(string name)
        {
            _name = name;
        }

        /// <summary>
        /// A plain substring test on the name; e.g. QUEST1_Talk.Contains("Talk") is true, and so is
        /// QUEST23_Start.Contains("QUEST2").
        /// </summary>
        public bool Contains(string value)
        {
            return ToString().Contains(value);
        }

        public override string ToString()
        {
            return _name ?? None._name;
        }

        public bool Equals(QuestStages other)
        {
            return ToString() == other.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is QuestStages other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashing the same string that Equals compares gives equal stages, including a default
            // value and None, the same hash code.
            return ToString().GetHashCode();
        }

        public static bool operator ==(QuestStages stage1, QuestStages stage2)
        {
            return stage1.Equals(stage2);
        }

        public static bool operator !=(QuestStages stage1, QuestStages stage2)
        {
            return !stage1.Equals(stage2);
        }
    }
}
