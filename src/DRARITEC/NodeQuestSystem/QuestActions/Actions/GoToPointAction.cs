/*
 * Moves a character on the current location to a point, which is either a world position or an
 * anchor on a waypoint entity. Execute waits two end-of-frame ticks, and the real work runs in
 * OnAsyncOperationComplete: it chooses the character, resolves the target position, calls
 * RunToPoint and finishes. If the character or the waypoint is missing, it logs an error and
 * returns without finishing, so the quest stays on this node.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.DRARITEC.EntitySystem;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UniRx;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class GoToPointAction : QuestAction<GoToPointQuestData, GoToPointNode>, IAsyncQuestAction
    {
        [Dependency] public ILocationController LocationController { get; set; }

        [Dependency] public ICurrentCharacterController CurrentCharacterController { get; set; }

        /// <summary>
        /// The last resolved character and target; both are overwritten on each run.
        /// </summary>
        private ICharController _selectedChar;
        private Vector3 _worldPosition;

        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as GoToPointNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;
            // Two end-of-frame ticks pass before the entities on the location are looked up.
            Observable.TimerFrame(2, FrameCountType.EndOfFrame)
                .DoOnCompleted(OnAsyncOperationComplete)
                .Subscribe();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.OutputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            foreach (BaseQuestAction action in actions)
            {
                if (action.BaseNode.NodeGuid != nexNode.NodeGuid)
                    continue;
                NexAction = action;
                return;
            }
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        public void OnAsyncOperationComplete()
        {
            Debug.Log("GoToPoint Action");
            // Precedence: the specific entity GUID first, then the player's current character,
            // then the configured character id. The first match on the location wins. A match that
            // is not an ICharController becomes null through the "as" cast.
            if (QuestData.UseCharacterGuid)
            {
                _selectedChar = LocationController.EntitiesOnLocation.FirstOrDefault(
                        x => x.BaseModel.EntitiyGuid == QuestData.CharacterGuid) as
                    ICharController;
            }
            else if (QuestData.UsePlayerCurrentCharacter)
            {
                EntityIDs curCharId = CurrentCharacterController.CurrentCharacterId;
                _selectedChar =
                    LocationController.EntitiesOnLocation.FirstOrDefault(x => x.EntityId == curCharId) as
                        ICharController;
            }
            else
            {
                _selectedChar = LocationController.EntitiesOnLocation.FirstOrDefault(
                        x => x.EntityId == Node.QuestData.Character) as
                    ICharController;
            }

            // Returns without FinishExecution.
            if (_selectedChar == null)
            {
                Debug.LogError("Can't find character!");
                return;
            }

            if (!QuestData.UseWorldPosition)
            {
                // The waypoint entity must be present on the location; its id also selects the
                // data model that supplies the anchors.
                IWaypoinyController waypoint = LocationController.EntitiesOnLocation.FirstOrDefault(
                        x => x.EntityId == Node.QuestData.Waypoint)
                    as IWaypoinyController;
                if (waypoint == null)
                {
                    Debug.LogError("Can't find waypoint on location! ");
                    return;
                }

                // Anchors are taken in the order the model lists its WaypointAnchorComponents:
                // WaypointNumber 0 is the first and 1 is the second. An index beyond the count
                // throws.
                var model = EntitySystemTools.GetDataModelById(QuestData.Waypoint);
                WaypointAnchorComponent comp =
                    model.Components.OfType<WaypointAnchorComponent>()
                        .ToList()[Node.QuestData.WaypointNumber];
                // The waypoint controller converts the anchor into a world position.
                var tp = waypoint.GetWorldPoint(comp);
                _worldPosition = tp;
            }
            else
                _worldPosition = Node.QuestData.WorldPosition;

            // Finishes right after issuing the run order; nothing here waits for the character to
            // arrive.
            _selectedChar.RunToPoint(_worldPosition, QuestData.IsTeleport, QuestData.Delta);
            FinishExecution();
        }
    }
}
