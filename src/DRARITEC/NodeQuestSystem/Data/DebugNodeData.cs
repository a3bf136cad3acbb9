/*
 * A debug message and its DebugType, carried as quest node data.
 */
using System;
using DRARITEC.NodeQuestSystem.Extensions;

namespace DRARITEC.NodeQuestSystem.Data
{
    [Serializable]
    public class DebugNodeData : QuestData
    {
        public string DebugMessage;
        public DebugType DebugType;
    }
}
