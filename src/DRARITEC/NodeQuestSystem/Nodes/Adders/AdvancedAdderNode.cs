/*
 * Defines a quest-graph editor node that merges a variable number of incoming lines into one
 * output, holding AdvancedAdderData and mapped to AdvancedAdderAction. Inputs are dynamic ports
 * kept in step with the AdvancedKnobs list. The Add button creates a port and a list entry, and
 * the '-' button deletes both. NodeGUI calls RecreateConnections on every pass before drawing, and
 * the node height grows with the number of inputs.
 */
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Conditions;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Adders;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Nodes.AdditionalTypes;
using DRARITEC.NodeQuestSystem.QuestActions.Adders;
using DRARITEC.Unity;
using DRARITEC.Unity.SceneUtility;
using DRARITEC.UnitySafeSingleton;
using JetBrains.Annotations;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Adders
{
    [Serializable]
    [Node(false, "Quest/Adders/AdvancedAdder", new Type[] { typeof(QuestSystemCanvasType) })]
    public class AdvancedAdderNode : QuestNode<AdvancedAdderData>, IGetActionType
    {
        private string _id = "AdvancedAdderNode";

        [ValueConnectionKnob("Output", Direction.Out, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob outputKnob;

        // Holds one entry per dynamic input port, in port order. It is null until OnCreate or
        // RecreateConnections fills it.
        public List<AdvancedKnob> AdvancedKnobs = null;

        public override Vector2 DefaultSize => new Vector2(220, _height);

        // Base of 80 plus 20 per input: three inputs give 3 * 20 + 80 = 140, so DefaultSize is 220
        // by 140.
        private float _height
        {
            get
            {
                if (AdvancedKnobs == null)
                {
                    return 80;
                }
                return AdvancedKnobs.Count * 20 + 80;
            }
        }

        public override string GetID => _id;

        public override string Title => "Advanced Adder"; 
        public override string Tooltip => "Нода с переменным количеством входов, позволяет соеденить несколько линий квеста в одну";
        public override string HelpUrl => "https://wiki.example/pages/444629047/Advanced+Adder";
        public override bool AllowRecursion => true;
        public override bool AutoLayout => true;

        // Here the GUI.changed check comes last, after the quest data and the knob rows, so edits
        // anywhere in the node are reported.
        public override void NodeGUI()
        {
            RecreateConnections();
            DrawQuestData();
            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Add input knob"))
            {
                AdvancedKnobs.Add(new AdvancedKnob()
                {
                    IsButtonPressed = false,
                    Knob = CreateConnectionKnob(new ValueConnectionKnobAttribute("", Direction.In, "QuestData")) as ValueConnectionKnob,
                    KnobLabel = "",
                });
            }

            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            GUILayout.EndHorizontal();
            if (AdvancedKnobs != null)
                for (int i = 0; i < AdvancedKnobs.Count; i++)
                {
                    // Labels are renumbered from the list index on every pass, so after removing
                    // the first of three inputs, the remaining two read Input 1 and Input 2.
                    AdvancedKnobs[i].KnobLabel = "Input " + (i + 1);
                    GUILayout.BeginHorizontal();
                    RTEditorGUI.Label(new GUIContent(AdvancedKnobs[i].KnobLabel));
                    // Button returns true only for the pass in which it is clicked, so
                    // IsButtonPressed is reset on the next pass.
                    AdvancedKnobs[i].IsButtonPressed = GUILayout.Button("-", GUILayout.Width(20), GUILayout.Height(20));
                    if (AdvancedKnobs[i].IsButtonPressed)
                    {
                        RemoveInput(i);
                    }
                    GUILayout.EndHorizontal();
                    // The bounds check covers a removal just made in this pass: deleting index 2
                    // of three leaves Count at 2, so no knob is positioned for that row.
                    if (i < AdvancedKnobs.Count && AdvancedKnobs[i] != null && AdvancedKnobs.Contains(AdvancedKnobs[i]))
                    {
                        AdvancedKnobs[i].Knob.SetPosition();
                    }
                }
            GUILayout.EndVertical();
            GUILayout.Space(15);
            if (GUI.changed)
            {
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            }
        }

        // Deletes the port from the node before dropping its list entry, so the two stay in step.
        // The guard only rejects a null or empty list, so inputNumber must already be a valid
        // index.
        private void RemoveInput(int inputNumber)
        {
            if (AdvancedKnobs != null && AdvancedKnobs.Count > 0)
            {
                DeleteConnectionPort(AdvancedKnobs[inputNumber].Knob);
                AdvancedKnobs.RemoveAt(inputNumber);
            }
        }

        private void RecreateConnections()
        {
            // With no dynamic ports there is nothing to restore, but a node loaded without inputs
            // still needs its list for the Add button.
            if (dynamicConnectionPorts == null || dynamicConnectionPorts.Count <= 0)
            {
                AdvancedKnobs = AdvancedKnobs ?? new List<AdvancedKnob>();
                return;
            }

            // A list that already exists is kept as it is, so entries are not rebuilt on each
            // pass.
            if (AdvancedKnobs != null)
            {
                return;
            }

            // Labels are left empty here and filled in by the loop in NodeGUI.
            AdvancedKnobs = new List<AdvancedKnob>();
            foreach (var port in dynamicConnectionPorts)
            {
                AdvancedKnobs.Add(new AdvancedKnob()
                {
                    IsButtonPressed = false,
                    Knob = port as ValueConnectionKnob,
                    KnobLabel = "",
                });
            }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            SetNodeColor();
            if (QuestData == null)
            {
                CreateQuestData();
            }
            if (AdvancedKnobs == null)
            {
                AdvancedKnobs = new List<AdvancedKnob>();
            }

            // The list is set before this call, so it never rebuilds from ports here. Rebuilding
            // happens only when NodeGUI meets a null list.
            RecreateConnections();
        }

        protected override void CreateQuestData()
        {
            AdvancedAdderData newData = new AdvancedAdderData
            {
                Comment = "New Advanced Adder",
            };
            QuestData = newData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.green;
        }

        public Type GetActionType()
        {
            return typeof(AdvancedAdderAction);
        }
    }
}
