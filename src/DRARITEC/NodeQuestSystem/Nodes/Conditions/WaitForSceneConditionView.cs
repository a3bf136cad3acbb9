/*
 * Edits a WaitForSceneCondition with a searchable SceneId popup and a toggle bound to
 * CheckSceneOnInit, both drawn after the base condition fields.
 */
using System;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.ScenesSystem;
using DRARITEC.Unity;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class WaitForSceneConditionView : ConditionView<WaitForSceneCondition>
    {
        public override void Init(Condition condition)
        {
            base.Init(condition);
            Condition = condition as WaitForSceneCondition;
        }

        public override string ConditionName => "Wait For Scene";
        public override string HelpUrl => "https://wiki.example/pages/606208054/Wait+For+Scene+Change";
        public override string ConditionTooltip => "Ожидает загрузки указаной сцены";

        /// <summary>
        /// Built at declaration. Refresh and DrawCondition still create it if it is null, and
        /// Refresh updates it on every call.
        /// </summary>
        private PopupSearchState<SceneId> _sceneIdSearchState = new PopupSearchState<SceneId>();

        public override void Refresh()
        {
            base.Refresh();
            if (_sceneIdSearchState == null)
            {
                _sceneIdSearchState = new PopupSearchState<SceneId>();
            }
            _sceneIdSearchState.UpdateState();
        }

        public override void DrawCondition()
        {
            if (_sceneIdSearchState == null)
            {
                Refresh();
            }
            base.DrawCondition();
            // Both values are written back from the controls on every pass, so the condition
            // follows the popup and the toggle as drawn.
            Condition.SceneId = CustomControls.PopupSearch($"Scene ID: ", Condition.SceneId, _sceneIdSearchState);
            Condition.CheckSceneOnInit = RTEditorGUI.Toggle(Condition.CheckSceneOnInit, new GUIContent("Check Scene ID on init", "Проверит ID сцены при инициализации этого условия "));
        }
    }
}
