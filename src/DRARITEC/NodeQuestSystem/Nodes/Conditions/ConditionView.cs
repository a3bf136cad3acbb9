using System;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    /// <summary>
    /// Editor panel of one condition, as the comparator node holds it whatever the condition's kind.
    /// </summary>
    [Serializable]
    public abstract class ConditionView
    {
        public virtual string ConditionName => "Condition";

        public virtual string HelpUrl => "";

        public virtual string ConditionTooltip => "";

        public virtual void Init(Condition condition)
        {
        }

        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Draws the header: the name with its tooltip, and a link to the help page when there is one.
        /// </summary>
        public virtual void DrawCondition()
        {
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(ConditionName, ConditionTooltip));
            if (!string.IsNullOrEmpty(HelpUrl) && GUILayout.Button("?", GUILayout.Width(20)))
                Application.OpenURL(HelpUrl);
            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// Editor panel of a condition of type T; Init keeps the condition typed in Condition.
    /// </summary>
    [Serializable]
    public abstract class ConditionView<T> : ConditionView where T : Condition
    {
        public T Condition { get; set; }
    }
}
