/*
 * Keeps the id of the last interacting entity whose id is of the character type. Until such an
 * interaction happens, the id keeps its default value.
 */
using Assets.Plugins.DRARITEC.EntitySystem;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using UnityDI;

namespace DRARITEC.Zenratia.EntityController
{
    /// <summary>
    /// The character the player leads: the last character the player interacted with.
    /// </summary>
    public class CurrentCharacterController : ICurrentCharacterController, IDependent
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        public EntityIDs CurrentCharacterId { get; private set; }

        public void OnInjected()
        {
            // Subscribed in OnInjected because EntitiesController is set only by injection. The
            // handler stays attached for as long as the entities controller raises events.
            EntitiesController.EntityInteraction += (model, interaction) =>
            {
                if (EntitySystemTools.GetEntitiesIDsByType(EntityType.Character).Contains(model.DataModel.EntityId))
                {
                    CurrentCharacterId = model.DataModel.EntityId;
                }
            };
        }
    }
}
