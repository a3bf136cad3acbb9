/*
 * Condition controller that, while subscribed, watches destination-reached reports for one
 * character id: either the player's current character or the configured one. Unless
 * UseWorldPosition accepts any destination, the destination has to match the world point of the
 * chosen waypoint anchor, which AnchorPoint looks up again on each report.
 */
using System.Linq;
using Assets.Plugins.DRARITEC.EntitySystem;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met when the character (the player's current one, or the one named) reaches the waypoint's
    /// anchor, or with UseWorldPosition any point it was sent to.
    /// </summary>
    public class GoToPointConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        [Dependency]
        public ICurrentCharacterController CurrentCharacterController { get; set; }

        private GoToPointCondition Data => (GoToPointCondition)Condition;

        public override void Subscribe()
        {
            EntitiesController.EntityDestinationReached += OnDestinationReached;
        }

        public override void Unsubscribe()
        {
            EntitiesController.EntityDestinationReached -= OnDestinationReached;
        }

        private void OnDestinationReached(EntityFullModel entity, Vector3 destination)
        {
            // The current character is read at the time of each report, so a switch of character
            // during the wait is taken into account.
            var character = Data.UsePlayerCurrentCharacter ? CurrentCharacterController.CurrentCharacterId : Data.Character;
            // With UseWorldPosition set, short-circuiting skips the anchor lookup. A null anchor
            // never equals a destination, so in that case the condition stays unmet.
            if (entity.DataModel.EntityId == character && (Data.UseWorldPosition || destination == AnchorPoint()))
                OnConditionFullfilled();
        }

        private Vector3? AnchorPoint()
        {
            var waypoint = EntitiesController.GetEntityOnLocation(Data.Waypoint) as IWaypoinyController;
            var anchors = EntitySystemTools.GetDataModelById(Data.Waypoint)?.Components
                .OfType<WaypointAnchorComponent>().ToList();
            // Returns null when the waypoint entity is not on the location, lacks the controller
            // interface, or has too few anchors. For example, WaypointNumber 2 needs at least
            // three WaypointAnchorComponents.
            if (waypoint == null || anchors == null || Data.WaypointNumber >= anchors.Count)
                return null;
            return waypoint.GetWorldPoint(anchors[Data.WaypointNumber]);
        }
    }
}
