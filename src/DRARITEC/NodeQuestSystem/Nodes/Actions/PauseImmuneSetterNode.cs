/*
 * Sets up a quest action that turns pause immunity on or off for a list of entity ids, and ties
 * the node to PauseImmuneSetterAction. IsImmune is edited as a toggle, while EntityIdsNodeList
 * holds the popup state for the EntityIDs list of PauseImmuneData. DrawQuestData calls Refresh
 * when the helper is missing, and Refresh creates it for the current QuestData and updates its
 * popup state.
 */
using System;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Canvas.NodeTypes;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    [Serializable]
    [Node(false, "Quest/Actions/SetPauseImmune", typeof(QuestSystemCanvasType))]
    public class PauseImmuneSetterNode : QuestNode<PauseImmuneData>, IGetActionType
    {
        /// <summary>
        /// Created once in Refresh and bound to the QuestData that exists at that moment.
        /// </summary>
        private EntityIdsNodeList _requiredItemsList;

        private string _id = "PauseImmune";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string Title => "Set pause immune Action";
        public override string GetID => _id;
        public override string Tooltip => "Установка/сброс имунности сущностям";
        public override bool AutoLayout => true;


        /// <summary>
        /// The output and input knobs share one row, followed by the quest data fields.
        /// </summary>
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

        protected override void CreateQuestData()
        {
            var data = new PauseImmuneData()
            {
                Comment = "New pause immunity",
            };
            QuestData = data;
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            if (QuestData == null)
            {
                return;
            }

            QuestData.IsImmune = RTEditorGUI.Toggle(QuestData.IsImmune, "Is immune");

            // The first draw creates the helper through Refresh before it is drawn.
            if (_requiredItemsList == null)
            {
                Refresh();
            }

            _requiredItemsList.Draw();
        }

        /// <summary>
        /// The helper is created only if missing, so a later Refresh keeps the list bound to the
        /// first QuestData it saw.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            if (_requiredItemsList == null)
            {
                _requiredItemsList = new EntityIdsNodeList(QuestData);
            }

            _requiredItemsList.UpdateState();
        }

        protected override void SetNodeColor()
        {
            backgroundColor = new Color(0.3f, 0.3f, 0.3f);
        }

        public Type GetActionType()
        {
            return typeof(PauseImmuneSetterAction);
        }
    }


    /// <summary>
    /// Pairs a search state and a selected id with PauseImmuneData.EntityIDs; items are added from
    /// the selection and removed by list index.
    /// </summary>
    public class EntityIdsNodeList
    {
        private readonly PopupSearchState<EntityIDs> _popupSearchState;
        private readonly PauseImmuneData _questData;
        private EntityIDs _selectedItem;

        public EntityIdsNodeList(PauseImmuneData questData)
        {
            this._questData = questData;
            this._popupSearchState = new PopupSearchState<EntityIDs>(update: true);
        }

        public void Draw()
        {
        }

        private void DrawRequiredItemsList()
        {
        }

        private void AddRequireItem()
        {
            // EntityIDs.None is never added; the same id picked twice is stored twice.
            if (this._selectedItem != EntityIDs.None)
            {
                this._questData.EntityIDs.Add(this._selectedItem);
            }
        }

        private void RemoveRequireItem(int index)
        {
            // The index must be inside the list, or RemoveAt throws ArgumentOutOfRangeException.
            this._questData.EntityIDs.RemoveAt(index);
        }

        /// <summary>
        /// Refreshes the popup state that backs the entity id selection.
        /// </summary>
        public void UpdateState()
        {
            this._popupSearchState.UpdateState();
        }
    }
}
