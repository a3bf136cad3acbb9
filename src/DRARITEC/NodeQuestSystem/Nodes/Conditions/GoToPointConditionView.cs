/*
 * Edits a condition that waits for a character to reach a point, given either as a custom world
 * position or as an anchor on a waypoint entity. Refresh sets up three search states and rebuilds
 * the anchor list from the WaypointAnchorComponent entries of the selected waypoint. DrawCondition
 * calls Refresh again when the waypoint selection changes, so the anchor popup follows the chosen
 * waypoint. The character popup is skipped when the current player character is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Utilities;
using DRARITEC.Unity;
using JetBrains.Annotations;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    [Serializable]
    public class GoToPointConditionView : ConditionView<GoToPointCondition>
    {
	    private PopupSearchState<EntityIDs> _characterIdSearchState;
	    private PopupSearchState<EntityIDs> _waypointIdSearchState;
	    private PopupSearchState<string> _anchorSearchState;
	    private GameObject _worldPositionProvider;

        public override string ConditionName => "Go To Point";
        
        public override string ConditionTooltip => "Ожидает переход выбраного персонажа к указаной точке";

        public override string HelpUrl => "https://wiki.example/pages/444432463/Go+To+Point+Condition";

        public override void Init(Condition condition)
        {
	        base.Init(condition);
	        
            Condition = condition as GoToPointCondition;
        }

        public override void Refresh()
        {
	        base.Refresh();
	        
	        if (_characterIdSearchState == null)
		        _characterIdSearchState = new PopupSearchState<EntityIDs>();

	        if (_waypointIdSearchState == null)
		        _waypointIdSearchState = new PopupSearchState<EntityIDs>();

	        if (_anchorSearchState == null)
		        _anchorSearchState = new PopupSearchState<string>();

	        // Anchor options depend on Condition.Waypoint, so they are rebuilt on every refresh
	        // and never cached.
	        _anchorSearchState.DisplayedOptions = GetDisplayedOptionsForAnchor();
			        
	        _characterIdSearchState.UpdateState();
	        _waypointIdSearchState.UpdateState();
	        _anchorSearchState.UpdateState();
        }

        /// <summary>
        /// Builds one label per anchor on the selected waypoint, in the form "index - position", so
        /// each popup position equals the anchor index stored in WaypointNumber. Returns an empty
        /// list when no waypoint is set or the waypoint has no anchors. As a side effect it can
        /// reset WaypointNumber.
        /// </summary>
        private List<string> GetDisplayedOptionsForAnchor()
        {
	        var displayedOptions = new List<string>();
	        if (Condition.Waypoint != EntityIDs.None)
	        {
		        var dataModel = EntitySystemTools.GetDataModelById(Condition.Waypoint);
		        // Anchors keep the order of the data model's components, and that order defines
		        // the index numbers.
		        var anchors = dataModel.Components.OfType<WaypointAnchorComponent>().ToList();
		        if (anchors.Count > 0)
		        {
			        // An out-of-range anchor index is reset to 0. For example, WaypointNumber 5
			        // with 3 anchors becomes 0, and so does 3.
			        if (Condition.WaypointNumber >= anchors.Count)
				        Condition.WaypointNumber = 0;
			        
			        for (var index = 0; index < anchors.Count; index++)
			        {
				        var anchor = anchors[index];
				        // A null anchor still gets a blank entry, so later indices keep their
				        // positions. For example, if anchor 1 is null, option 2 still maps to
				        // anchor 2.
				        if (anchor != null)
					        displayedOptions.Add($"{index} - {anchor.Position}");
				        else
				        {
					        Debug.LogError("Waypoint anchor is null!");
					        displayedOptions.Add("");
				        }
			        }
		        }
	        }

	        return displayedOptions;
        }
        
        public override void DrawCondition()
        {
	        base.DrawCondition();

	        if (_characterIdSearchState == null || _anchorSearchState == null || _waypointIdSearchState == null)
		        Refresh();
	        
	        Condition.UsePlayerCurrentCharacter = RTEditorGUI.Toggle(Condition.UsePlayerCurrentCharacter, new GUIContent("Use current player char:", "If selected system will use current player character")); 
	        // The else belongs to the inner if: when there are no character options, a warning is
	        // logged on each draw, but only while the player character is not used.
	        if(!Condition.UsePlayerCurrentCharacter)
		        if (_characterIdSearchState.DisplayedOptions.Count > 0)
			        Condition.Character = CustomControls.PopupSearch("Character ID:", Condition.Character, _characterIdSearchState);
                else
	                Debug.LogWarning("Can't find character entities");

	        Condition.UseWorldPosition = RTEditorGUI.Toggle(Condition.UseWorldPosition, new GUIContent("Use world position:", "If selected system will use custom world position")); 
	        // The waypoint section is hidden completely in world-position mode, or when there are
	        // no waypoint options; this view does not edit the world position itself.
	        if (!Condition.UseWorldPosition && _waypointIdSearchState.DisplayedOptions.Count > 0)
	        {		     
		        Condition.Waypoint = CustomControls.PopupSearch("Waypoint ID:", Condition.Waypoint, _waypointIdSearchState);
		        // Refresh rebuilds the anchors for the newly picked waypoint and also resets an
		        // anchor index that no longer fits.
		        if (_waypointIdSearchState.IsSelectedItemChanged)
			        Refresh();

		        // For None the anchor list is empty, so a label is drawn instead of an empty
		        // popup.
		        if (Condition.Waypoint != EntityIDs.None)
			        Condition.WaypointNumber = CustomControls.PopupSearch("Anchor:", Condition.WaypointNumber, _anchorSearchState);
		        else
			        RTEditorGUI.Label(new GUIContent("Can't find any anchors!"));
	        }
        }
    }
}
