using System;
using System.Collections;
using DRARITEC.EntitySystem.Models;
using DRARITEC.EntitySystem.States;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// An entity in the scene. It holds its model, runs its state script and reports to the entities
    /// controller.
    /// </summary>
    public class BaseEntityController : SceneObject
    {
        [SerializeField]
        private EntityType _entityType;

        [SerializeField]
        private EntityFullModel _baseModel;

        private EntityState _stateScript;

        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        public EntityFullModel BaseModel => _baseModel;

        public EntityIDs EntityId => _baseModel.DataModel.EntityId;

        public EntityType EntityType => _entityType;

        /// <summary>
        /// A new entity: a fresh model with a new GUID and no state.
        /// </summary>
        public void Init(EntityDataModel dataModel, bool runStateImmediate)
        {
            _baseModel = new EntityFullModel
            {
                DataModel = dataModel,
                EntitiyGuid = Guid.NewGuid().ToString(),
                RunStateImmediate = runStateImmediate
            };
        }

        public void Init(EntityFullModel model)
        {
            _baseModel = model;
        }

        public void UpdatePositionInfo()
        {
            _baseModel.LocalPosition = transform.localPosition;
            _baseModel.LocalRotation = transform.localRotation;
            _baseModel.Scale = transform.localScale;
        }

        /// <summary>
        /// Called once the entity is placed and registered: reports the spawn, then enters the model's
        /// current state.
        /// </summary>
        public virtual void OnEntityInitialied()
        {
            EntitiesController.ReportEntitySpawned(this);
            if (_baseModel.CurrentState != EntitiesStates.None)
            {
                SetStateScript(_baseModel.CurrentState, _baseModel.RunStateImmediate);
            }
        }

        public virtual void Kill()
        {
            EntitiesController.ReportEntityDestroyed(this);
            Destroy(gameObject);
        }

        /// <summary>
        /// Replaces the state script with the one the entity's model names for this state.
        /// </summary>
        public void SetStateScript(EntitiesStates state, bool runImmediate)
        {
            if (_stateScript != null)
            {
                Destroy(_stateScript);
            }

            _baseModel.CurrentState = state;
            _baseModel.RunStateImmediate = runImmediate;
            var scriptType = EntitySystemTools.GetStateComponentType(EntityId, state);
            _stateScript = scriptType == null ? null : gameObject.AddComponent(scriptType) as EntityState;
            EntitiesController.ReportEntityStateChanged(this, state);

            if (runImmediate)
            {
                StartCurrentStateExecution();
            }
        }

        public void StartCurrentStateExecution()
        {
            StartCoroutine(ExecuteState(_baseModel.CurrentState, _stateScript));
        }

        private IEnumerator ExecuteState(EntitiesStates state, EntityState script)
        {
            EntitiesController.ReportEntityStateStartExecution(this, state);
            if (script != null)
            {
                yield return script.Execute();
            }

            EntitiesController.ReportEntityStateFinishExecution(this, state);
        }
    }
}
