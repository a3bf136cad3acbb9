using System.Linq;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.Unity;
using UnityEngine;

namespace DRARITEC.EntitySystem.Extensions
{
    /// <summary>
    /// Editor fields of the entity system, drawn through the editor's GUI controls.
    /// </summary>
    public static class EntitySystemGUI
    {
        /// <summary>
        /// Picks a scene entity, filling its id, GUID and GameObject name together.
        /// </summary>
        public static void GuidField(ref EntityIDs entityId, ref string guid, ref string gameObjectName, string label)
        {
            var entities = Object.FindObjectsOfType<BaseEntityController>();
            var current = guid;
            var picked = CustomControls.Popup(label, entities.FirstOrDefault(x => x.BaseModel.EntitiyGuid == current), entities);
            if (picked == null)
            {
                return;
            }

            entityId = picked.EntityId;
            guid = picked.BaseModel.EntitiyGuid;
            gameObjectName = picked.name;
        }
    }
}
