/*
 * Editor node for a branching comparator. It takes one QuestData input and lays out its
 * ComparatorData as a list of condition containers, drawing each container's conditions and
 * placing that container's own output port. Refresh builds one panel per condition, picking a
 * ConditionView subclass that matches the condition's runtime type. DrawQuestData draws those
 * panels and builds them first if none exist yet. Any GUI change is reported to the canvas, and
 * GetActionType hands ComparatorAction to the runtime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Comparators;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Nodes.Conditions;
using DRARITEC.NodeQuestSystem.QuestActions.Comparators;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Comparators
{
    /// <summary>
    /// Waits on its condition containers and goes on along the output of the first one met: container
    /// i leaves through dynamic port ContainerCount. Draws each condition with the view of its kind.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Comparators/Comparator", typeof(QuestSystemCanvasType))]
    public class ComparatorNode : QuestNode<ComparatorData>, IGetActionType
    {
        private string _id = "ComparatorNode";

        /// <summary>
        /// Holds one list of condition panels per container, in the same order as
        /// ConditionContainers. DrawQuestData indexes it by container, so Refresh has to run again
        /// whenever containers are added or removed.
        /// </summary>
        private List<List<ConditionView>> _views;

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        public override string GetID => _id;
        public override string Title => "Comparator";
        public override Vector2 DefaultSize => new Vector2(400, 200);
        public override bool AutoLayout => true;

        protected override void CreateQuestData()
        {
            QuestData = new ComparatorData { Comment = "New Comparator" };
        }

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            inputKnob.SetPosition();
            DrawQuestData();
            GUILayout.EndVertical();
            // Any edit made while drawing is passed to the open canvas as a change to this node.
            if (GUI.changed)
                NodeEditor.curNodeCanvas.OnNodeChange(this);
        }

        public override void Refresh()
        {
            base.Refresh();
            _views = QuestData.ConditionContainers.Select(c => c.Conditions.Select(CreateView).ToList()).ToList();
        }

        protected override void DrawQuestData()
        {
            if (_views == null)
                Refresh();

            base.DrawQuestData();
            // The canvas's quest id is copied into the data on every draw, so the data follows the
            // canvas it is shown on.
            if (QuestCanvas != null)
                QuestData.QuestId = QuestCanvas.QuestId;
            for (var i = 0; i < QuestData.ConditionContainers.Count; i++)
            {
                RTEditorGUI.Label(new GUIContent("Container " + i));
                _views[i].ForEach(v => v.DrawCondition());
                ((ConnectionKnob)dynamicConnectionPorts[QuestData.ConditionContainers[i].ContainerCount]).SetPosition();
                RTEditorGUI.Separator();
            }
        }

        private static ConditionView CreateView(Condition condition)
        {
            // For a KillEntityCondition, for example, this builds
            // ConditionView<KillEntityCondition>. The first concrete class in the panel assembly
            // that derives from it is instantiated, and First throws if there is none.
            var viewOfKind = typeof(ConditionView<>).MakeGenericType(condition.GetType());
            var view = (ConditionView)Activator.CreateInstance(typeof(ConditionView).Assembly.GetTypes()
                .First(t => !t.IsAbstract && viewOfKind.IsAssignableFrom(t)));
            view.Init(condition);
            return view;
        }

        public Type GetActionType()
        {
            return typeof(ComparatorAction);
        }
    }
}
