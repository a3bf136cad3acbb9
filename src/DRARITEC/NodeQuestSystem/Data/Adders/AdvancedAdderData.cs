/*
 * Like AdderData, adds no fields; only its type and Comment distinguish it.
 */
using System;

namespace DRARITEC.NodeQuestSystem.Data.Adders
{
    [Serializable]
    public class AdvancedAdderData : QuestData
    {
    }
}
