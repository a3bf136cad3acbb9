/*
 * Defines a quest-graph editor node that holds AchievementQuestData and draws one input knob, one
 * output knob and a Count field. At run time it is mapped to AchievementAction. Refresh prepares a
 * currency search state. DrawQuestData calls Refresh on first draw, then draws the shared quest
 * data fields and then Count.
 */
using System;
using DRARITEC.CurrencySystem;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    [Serializable]
    [Node(false, "Quest/Actions/Achievement", new Type[] { typeof(QuestSystemCanvasType) })]
    public class AchievementNode : QuestNode<AchievementQuestData>, IGetActionType
    {
        private string _id = "Achievement";
        private PopupSearchState<CurrencyId> _typeCurrency;
        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob inputKnob;
        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Achievement Action";
        public override string Tooltip => "Условие выполнение ачивки";
        public override bool AutoLayout => true;

        // The knobs are laid out first. GUI.changed is checked before DrawQuestData runs, so only
        // edits from controls above the check reach OnNodeChange in this call.
        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            inputKnob.SetPosition();
            GUILayout.EndHorizontal();
            if (GUI.changed)
            {
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            }
            DrawQuestData();
            GUILayout.EndVertical();
        }

        // Replaces QuestData with a new instance that carries only a default comment, so any
        // earlier data on the node is dropped.
        protected override void CreateQuestData()
        {
            AchievementQuestData newData = new AchievementQuestData
            {
                Comment = "New аchievement",
            };
            QuestData = newData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = new Color(.4f, .4f, .0f);
        }

        // base.Refresh runs first. The currency search state is then created once and updated on
        // every later call.
        public override void Refresh()
        {
            base.Refresh();
            if (_typeCurrency == null)
            {
                _typeCurrency = new PopupSearchState<CurrencyId>();
            }
            _typeCurrency.UpdateState();
        }

        // A null search state means Refresh has not run yet, so the first draw triggers it. Count
        // is written back from the int field on every pass. When QuestData is null, nothing is
        // drawn beyond the base fields.
        protected override void DrawQuestData()
        {
            if (_typeCurrency == null)
            {
                Refresh();
            }
            base.DrawQuestData();
            if (QuestData == null)
            {
                return;
            }
            QuestData.Count = RTEditorGUI.IntField(new GUIContent("Count: ", ""), QuestData.Count);
            
        }

        public Type GetActionType()
        {
            return typeof(AchievementAction);
        }
    }
}
