/*
 * Sets up a quest order that moves a character to a target, and ties the node to GoToPointAction.
 * The character can be the player's current one, an object picked by GUID, or an entity id; the
 * target is either a waypoint entity with one of its anchors or a raw world position, and the move
 * can be a teleport. Refresh loads the chosen waypoint's data model, collects its
 * WaypointAnchorComponent entries and rebuilds the popup options. OnEnable and DrawQuestData call
 * Refresh when state is missing, and picking another waypoint calls it again so the anchor list
 * follows the choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Canvas.NodeTypes;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.CommonTypes;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    [Serializable]
    [Node(false, "Quest/Actions/GoToPoint", typeof(QuestSystemCanvasType))]
    public class GoToPointNode : QuestNode<GoToPointQuestData>, IGetActionType
    {
        private string _id = "GoToPoint";
        private PopupSearchState<EntityIDs> _characterSearchState;
        private PopupSearchState<EntityIDs> _waypointSearchState;
        private PopupSearchState<string> _waypointAnchorSearchState;
        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob InputKnob;
        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob OutputKnob;

        /// <summary>
        /// Filled in Refresh with every EntityIDs value, as the options of the waypoint popup.
        /// </summary>
        private List<EntityIDs> _waypoints = new List<EntityIDs>();
        /// <summary>
        /// Anchors of the selected waypoint, in component order; the position of an anchor in this
        /// list is the value stored in WaypointNumber.
        /// </summary>
        private List<WaypointAnchorComponent> _waypointAnchors = new List<WaypointAnchorComponent>();
        private GameObject _worldPositionProvider;

        private EntityDataModel _waypointModel;
        
        public override string GetID => _id;
        public override string Title => "Go To Point";
        public override string Tooltip => "Приказывает игровому или обычному персонажу перейти в указаную точку";
        public override string HelpUrl => "https://wiki.example/quests/go-to-point";

        public override Vector2 MinSize => new Vector2(300, 150);
        public override bool AutoLayout => true;

        /// <summary>
        /// When no data model is found for QuestData.Waypoint, the method returns early and the
        /// previous anchor list is kept.
        /// </summary>
        private void RefreshWaypoints()
        {
            _waypointModel = _waypointModel = EntitySystemTools.GetDataModelById(QuestData.Waypoint);
            
            if(_waypointModel == null)
            {
                return;
            }
            _waypointAnchors = _waypointModel.Components.OfType<WaypointAnchorComponent>().ToList();
        }

        /// <summary>
        /// Refresh reads QuestData.Waypoint, so it is skipped until quest data exists.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if (QuestData == null)
            {
                return;
            }

            Refresh();
        }

        /// <summary>
        /// Missing search states are created first, then anchors are reloaded, and the options are
        /// assigned before the UpdateState calls.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            
            if (_characterSearchState == null)
            {
                _characterSearchState = new PopupSearchState<EntityIDs>();
            }

            if (_waypointAnchorSearchState == null)
            {
                _waypointAnchorSearchState = new PopupSearchState<string>();
            }

            if (_waypointSearchState == null)
            {
                _waypointSearchState = new PopupSearchState<EntityIDs>();
            }

            RefreshWaypoints();
            // Every entity id is offered as a waypoint, as the go-to-point condition offers them.
            _waypoints = Enum.GetValues(typeof(EntityIDs)).Cast<EntityIDs>().ToList();
            _waypointSearchState.DisplayedOptions = _waypoints;

            _waypointAnchorSearchState.DisplayedOptions = GetDisplaydOptionsForWaypointAnchor();
            _characterSearchState.UpdateState();
            _waypointAnchorSearchState.UpdateState();
            _waypointSearchState.UpdateState();
        }

        /// <summary>
        /// Builds one label per anchor from its index and position, such as "0 - " followed by the
        /// position's text. A null anchor logs an error and keeps an empty slot, so the labels stay
        /// aligned with WaypointNumber.
        /// </summary>
        private List<string> GetDisplaydOptionsForWaypointAnchor()
        {
            var result = new List<string>();
            for (int i = 0; i < _waypointAnchors.Count; i++)
            {
                var waypointAnchor = _waypointAnchors[i];
                if (waypointAnchor != null)
                {
                    result.Add(i + " - " + waypointAnchor.Position);
                }
                else
                {
                    Debug.LogError("Waypoint anchor is null!");
                    result.Add("");
                }
            }

            return result;
        }

        /// <summary>
        /// A new node starts with no character, no waypoint, the origin as world position and every
        /// flag off.
        /// </summary>
        protected override void CreateQuestData()
        {
            var data = new GoToPointQuestData()
            {
                Comment = "New go to point",
                Character = EntityIDs.None,
                Waypoint = EntityIDs.None,
                UsePlayerCurrentCharacter = false,
                UseWorldPosition = false,
                WorldPosition = new Vector3(0f, 0f, 0f),
                IsTeleport = false,
            };
            QuestData = data;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.white;
        }

        /// <summary>
        /// The output and input knobs share one row at the top of the node.
        /// </summary>
        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            OutputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            InputKnob.SetPosition();

            GUILayout.EndHorizontal();

            if (GUI.changed)
            {
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            }

            DrawQuestData();
            GUILayout.EndVertical();
      
        }
        
        protected override void DrawQuestData()
        {
            base.DrawQuestData();

            if (QuestData == null)
            {
                return;
            }

            if (_waypointAnchorSearchState == null || _characterSearchState == null || _worldPositionProvider == null)
            {
                Refresh();
            }

            QuestData.UsePlayerCurrentCharacter = RTEditorGUI.Toggle(QuestData.UsePlayerCurrentCharacter,
                new GUIContent("Use current player char:", "If selected system will use current player character"));
            // Choosing a character by entity id clears the GUID and object name, so only one way
            // of naming the character is stored.
            if (!QuestData.UsePlayerCurrentCharacter)
            {
                QuestData.UseCharacterGuid =
                    RTEditorGUI.Toggle(QuestData.UseCharacterGuid, new GUIContent("Use character GUID:"));
                if (QuestData.UseCharacterGuid)
                {
                    // GuidField updates the entity id, GUID and object name together through the
                    // ref arguments.
                    EntitySystemGUI.GuidField(ref QuestData.Character, ref QuestData.CharacterGuid, ref QuestData.CharacterGameobjectName, "Character: ");
                }
                else if (_characterSearchState.DisplayedOptions.Count > 0)
                {
                    QuestData.Character =
                        CustomControls.PopupSearch("Character ID:", QuestData.Character, _characterSearchState);
                    QuestData.CharacterGameobjectName = "";
                    QuestData.CharacterGuid = "";
                }
                else
                {
                    Debug.LogWarning("Can't find character entities");
                }
            }

            QuestData.IsTeleport = RTEditorGUI.Toggle(QuestData.IsTeleport, new GUIContent("Use as teleport", "При отметке этого флага пермещение будет мгновенным"));
            QuestData.UseWorldPosition = RTEditorGUI.Toggle(QuestData.UseWorldPosition, new GUIContent("Use world position:", "If selected system will use custom world position"));
            if (!QuestData.UseWorldPosition)
            {
                if (_waypoints.Count > 0)
                {
                    QuestData.Waypoint =
                        CustomControls.PopupSearch("Waypoint ID:", QuestData.Waypoint, _waypointSearchState);
                    // Picking another waypoint reloads its anchors and their labels.
                    if (_waypointSearchState.IsSelectedItemChanged)
                    {
                        Refresh();
                    }

                    if (QuestData.Waypoint != EntityIDs.None)
                    {
                        if (_waypointAnchors.Count > 0)
                        {
                            // An index left over from another waypoint is reset when it lies past
                            // the anchor list; with 2 anchors and WaypointNumber 3, the popup
                            // starts at anchor 0.
                            if (QuestData.WaypointNumber >= _waypointAnchors.Count)
                            {
                                QuestData.WaypointNumber = 0;
                            }

                            QuestData.WaypointNumber = CustomControls.PopupSearch("Anchor:", QuestData.WaypointNumber,
                                _waypointAnchorSearchState);
                        }
                        else
                        {
                            RTEditorGUI.Label(new GUIContent("Can't find any anchors!"));
                        }
                    }
                }
                else
                {
                    RTEditorGUI.Label(new GUIContent("Can't find waypoint entities"));
                }
            }
            else
            {
                // Each component is assigned in place, which compiles only because WorldPosition
                // is a field of the quest data and not a property.
                QuestData.WorldPosition.x = RTEditorGUI.FloatField(new GUIContent("World position X:"), QuestData.WorldPosition.x);
                QuestData.WorldPosition.y = RTEditorGUI.FloatField(new GUIContent("World position Y:"), QuestData.WorldPosition.y);
                QuestData.WorldPosition.z = RTEditorGUI.FloatField(new GUIContent("World position Z:"), QuestData.WorldPosition.z);
            }
        }
        
        
        public Type GetActionType() => typeof(GoToPointAction);
    }
}
