/*
 * An editor node for the quest graph that edits an ActivateQuestData record: which quest to
 * activate and, if wanted, which stage of that quest to start at. NodeGUI lays out one input knob
 * and one output knob, tells the canvas when GUI input has changed, and then calls DrawQuestData.
 * DrawQuestData draws a searchable quest popup and, while the stage toggle is on, a searchable
 * stage popup. Refresh creates the two popup search states only when they are missing. The stage
 * state's update callback is RefreshStages, which filters the stage options by the chosen quest,
 * so changing the quest updates the stage state. GetActionType links the node to the runtime
 * action class it configures.
 */
using System.Linq;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Extensions;
using UnityEngine;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// Registers the node under this menu path and limits it to the quest system canvas type.
    /// </summary>
    [Node(false, "Quest/Actions/Activate Quest", new[] {typeof(Canvas.QuestSystemCanvasType)})]
    [System.Serializable]
    public class ActivateQuestNode: QuestNode<ActivateQuestData>, IGetActionType
    {
        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left, 0f)] 
        public ValueConnectionKnob InputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right, 0f)] 
        public ValueConnectionKnob OutputKnob;

        private string _id = "ActivateQuest";
        private PopupSearchState<QuestIDs> _activateQuestSearchState;
        private PopupSearchState<QuestStages> _selectedStageSearchState;
        
        public override string GetID => _id;

        public override string Title => "Activate Quest";
        public override string Tooltip => "Стартует квест с указаным ID и стадией, если указана";
        public override string HelpUrl => 
            "https://wiki.example/quests/pages/444825628/Activate+Quest";

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            OutputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            InputKnob.SetPosition();
            GUILayout.EndHorizontal();
            // Reports changes from the controls drawn so far to the canvas that is currently open.
            if (GUI.changed)
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            
            DrawQuestData();
            
            GUILayout.EndVertical();
        }

        public override void Refresh()
        {
            base.Refresh();
            // Each state is created only when it is null, so repeated Refresh calls keep the
            // current search state and selection.
            if (_activateQuestSearchState == null)
                _activateQuestSearchState = new PopupSearchState<QuestIDs>();
            
            if (_selectedStageSearchState == null)
            {
                _selectedStageSearchState = new PopupSearchState<QuestStages>();
                // The hook is attached once, when the state is created, so the stage options are
                // recomputed whenever this state updates.
                _selectedStageSearchState.OnUpdate = RefreshStages;
            }
            
            _activateQuestSearchState.UpdateState();
            _selectedStageSearchState.UpdateState();
        }

        protected override void CreateQuestData()
        {
            var questData = new ActivateQuestData()
            {
                Comment = "New Activate Quest"
            };

            QuestData = questData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.white;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // Without data there is nothing to reset; otherwise a new node starts with no quest
            // selected.
            if (QuestData == null) return;

            QuestData.QuestToActivate = QuestIDs.None;
            Refresh();
        }

        private void RefreshStages()
        {
            // Keeps every QuestStages field value that contains the text of the selected quest, so
            // with QuestToActivate set to None, only stages containing "None" are offered.
            var stages = typeof(QuestStages).GetFields()
                .Select(f => (QuestStages)f.GetValue(f)).Where(x => x.Contains(QuestData.QuestToActivate.ToString()))
                .ToList();

            _selectedStageSearchState.DisplayedOptions = stages;
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            
            if (QuestData == null) return;
            
            // Covers drawing before Refresh has run, when the search states do not exist yet.
            if(_activateQuestSearchState == null)
                Refresh();

            QuestData.QuestToActivate = CustomControls.PopupSearch<QuestIDs>(
                "Activate Quest", QuestData.QuestToActivate, _activateQuestSearchState);

            // A new quest choice updates the stage state so its option list follows the new quest.
            if(_activateQuestSearchState.IsSelectedItemChanged)
                _selectedStageSearchState.UpdateState();

            QuestData.SelectStage = RTEditorGUI.Toggle(QuestData.SelectStage, "Quest Stage");
            // With the toggle off, the stage popup is not drawn and QuestStage keeps whatever
            // value it already held.
            if (!QuestData.SelectStage) return;
            
            QuestData.QuestStage = CustomControls.PopupSearch<QuestStages>(
                "Select stage:", QuestData.QuestStage, _selectedStageSearchState);
        }
        
        public override Vector2 DefaultSize => new Vector2(500, 400);
        public override bool AutoLayout => true;

        // Tells the quest system which action type this node's data is meant for.
        public System.Type GetActionType()
        {
            return typeof(QuestActions.Actions.ActivateQuestAction);
        }
    }
}
