/*
 * Condition controller that, while subscribed, checks each reached destination against the
 * positions of target entities on the location. Targets are chosen by TargetEntity when it is set
 * and by TargetEntityType otherwise, and the list is fetched again on every report.
 */
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met when an entity reaches a destination where a target entity other than itself stands.
    /// </summary>
    public class GoToEntityConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private GoToEntityCondition Data => (GoToEntityCondition)Condition;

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
            var targets = Data.TargetEntity != EntityIDs.None
                ? EntitiesController.GetEntitiesOnLocation(Data.TargetEntity)
                : EntitiesController.GetEntitiesOnLocation(Data.TargetEntityType);
            // Any arriving entity counts; only the target standing at the destination has to
            // differ from it. The comparison uses Unity's Vector3 equality, which tolerates tiny
            // float differences.
            if (targets.Any(t => t.BaseModel != entity && t.transform.position == destination))
                OnConditionFullfilled();
        }
    }
}
