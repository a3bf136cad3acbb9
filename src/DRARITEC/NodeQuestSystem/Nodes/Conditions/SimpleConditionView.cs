/*
 * Edits a SimpleCondition with a single text field bound to SimpleCondTest, drawn after the base
 * condition fields. Init keeps the condition cast to this type.
 */
using System;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class SimpleConditionView : ConditionView<SimpleCondition>
    {
        public override void Init(Condition condition)
        {
            base.Init(condition);
            Condition = condition as SimpleCondition;
        }

        public override void DrawCondition()
        {
            base.DrawCondition();
            Condition.SimpleCondTest = RTEditorGUI.TextField(new GUIContent("test"), Condition.SimpleCondTest);
        }
    }
}
