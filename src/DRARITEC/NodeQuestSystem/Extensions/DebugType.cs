/*
 * Three debug message severities: log, warning and error.
 */
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Extensions
{
    public enum DebugType
    {
        Log,
        Warning,
        Error
    }
}
