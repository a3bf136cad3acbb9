using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Data;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Pauses the entities in the scene: a paused entity's controller is disabled until the pause
    /// ends, unless the entity has been made immune to the pause.
    /// </summary>
    public class PauseController
    {
        private readonly HashSet<EntityIDs> _immuneEntities = new HashSet<EntityIDs>();
        private readonly List<BaseEntityController> _pausedEntities = new List<BaseEntityController>();
        private bool _isPaused;

        /// <summary>
        /// Set when a step leaves its pause on for the next step, which then does not pause again.
        /// </summary>
        public bool IsJustUnpause { get; set; }

        public void PauseChanged(PauseData data)
        {
            _isPaused = data.IsPause;
            ApplyPause();
        }

        public void SetIsEntitiesImmune(PauseImmuneData data)
        {
            foreach (var entityId in data.EntityIDs)
            {
                if (data.IsImmune)
                {
                    _immuneEntities.Add(entityId);
                }
                else
                {
                    _immuneEntities.Remove(entityId);
                }
            }
            ApplyPause();
        }

        private void ApplyPause()
        {
            foreach (var entity in _pausedEntities.Where(x => x != null))
            {
                entity.enabled = true;
            }
            _pausedEntities.Clear();
            if (!_isPaused)
            {
                return;
            }

            foreach (var entity in Object.FindObjectsOfType<BaseEntityController>().Where(x => !_immuneEntities.Contains(x.EntityId)))
            {
                entity.enabled = false;
                _pausedEntities.Add(entity);
            }
        }
    }
}
