/*
 * Edits a QuestChangeStageCondition: the user picks a quest id and a stage from search popups. The
 * view shows the quest's name and the stage's comment, looked up in a QuestModelKeeper asset.
 * Refresh narrows the stage popup to stages matching the chosen quest id, and DrawCondition calls
 * Refresh again when the quest selection changes. The found models are cached and looked up again
 * only when the selection moves.
 */
using System;
using System.Linq;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class QuestChangeStageConditionView : ConditionView<QuestChangeStageCondition>
    {
        /// <summary>
        /// Loaded lazily on first draw, from the first QuestModelKeeper found under the QuestSystem
        /// resources folder.
        /// </summary>
        private QuestModelKeeper _keeper;
        private QuestModel _selectedQuestModel;
        private QuestStageModel _selectedQuestStageModel;

        public override void Init(Condition condition)
        {
            base.Init(condition);
            Condition = condition as QuestChangeStageCondition;
        }

        public override string ConditionName => "Quest Change Stage";
        public override string HelpUrl => "https://wiki.example/pages/603717681/Quest+Change+Stage+Condition";
        public override string ConditionTooltip => "Ожидает перехода выбранного квеста в выбранное состояние";

        private PopupSearchState<QuestIDs> _questIdSearchState;
        private PopupSearchState<QuestStages> _questStageSearchState;

        public override void Refresh()
        {
            base.Refresh();
            if (_questStageSearchState == null)
            {
                _questStageSearchState = new PopupSearchState<QuestStages>();
            }

            if (_questIdSearchState == null)
            {
                _questIdSearchState = new PopupSearchState<QuestIDs>();
            }

            // Takes the values of the public fields of QuestStages. The next line keeps those
            // whose text contains the selected quest id's text. This is a substring test, so any
            // stage value that merely contains that text is listed too.
            var fields = typeof(QuestStages).GetFields().Select(f => (QuestStages)f.GetValue(f));

            _questStageSearchState.DisplayedOptions = fields.Where(x => x.Contains(Condition.QuestId.ToString())).ToList();
            _questStageSearchState.UpdateState();
            _questIdSearchState.UpdateState();
        }

        public override void DrawCondition()
        {
            if (_questStageSearchState == null || _questIdSearchState == null)
            {
                Refresh();
            }

            base.DrawCondition();

            if (_keeper == null)
            {
                _keeper = Resources.LoadAll<QuestModelKeeper>("QuestSystem")[0];
            }
            Condition.QuestId = CustomControls.PopupSearch($"Quest ID: ", Condition.QuestId, _questIdSearchState);
            
            // A new quest choice changes which stages are offered, so Refresh rebuilds the stage
            // list in the same pass.
            if (_questIdSearchState.IsSelectedItemChanged)
            {
                Refresh();
            }
            if (Condition.QuestId != QuestIDs.None)
            {
                // Searched only when nothing is cached or the cached model belongs to another
                // quest. A quest id missing from the keeper leaves it null, and no name is shown.
                if (_selectedQuestModel == null || _selectedQuestModel.QuestId != Condition.QuestId)
                {
                    _selectedQuestModel = _keeper.QuestModels.FirstOrDefault(x => x.QuestId == Condition.QuestId);
                }
                if (_selectedQuestModel != null &&
                _selectedQuestModel.QuestId == Condition.QuestId)
                {
                    RTEditorGUI.Label(new GUIContent($"Quest name: {_selectedQuestModel.QuestName}"));
                }
            }
            // The stage popup below is drawn even when no quest is chosen.
            Condition.IsAlreadyInStage = RTEditorGUI.Toggle(Condition.IsAlreadyInStage, new GUIContent("Check on init", "Если этот флаг отмечен, то состояние выбраного квеста будет проверено при иницализации этого условия"));
            
            Condition.QuestStage = CustomControls.PopupSearch("Quest stage", Condition.QuestStage, _questStageSearchState);
            
            if (_selectedQuestModel != null && _selectedQuestModel.QuestId == Condition.QuestId && Condition.QuestStage != QuestStages.None)
            {
                // The stage model is resolved again only when nothing is cached or the quest or
                // stage selection has just changed.
                if (_selectedQuestStageModel == null || _questStageSearchState.IsSelectedItemChanged || _questIdSearchState.IsSelectedItemChanged)
                {
                    _selectedQuestStageModel = _selectedQuestModel.QuestStages.FirstOrDefault(x => x.QuestStage == Condition.QuestStage);   
                }
                // If the quest has no stage with that value, nothing is shown, and the next pass
                // searches again because the cache is still null.
                if (_selectedQuestStageModel != null)
                {
                    RTEditorGUI.Label(new GUIContent($"Comment: {_selectedQuestStageModel.Comment}"));
                }
            }
        }
    }
}
