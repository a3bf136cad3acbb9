using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// The location a scene holds. The entities placed under its root are registered when it wakes and
    /// spawned from their serialized models when it starts.
    /// </summary>
    public class LocationController : SceneObject, ILocationController
    {
        [SerializeField]
        private string _sceneId;

        [SerializeField]
        private BaseEntityController _locationEntitiesRoot;

        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        public List<BaseEntityController> EntitiesOnLocation { get; } = new List<BaseEntityController>();

        public string CurrentSceneId => _sceneId;

        public BaseEntityController LocationEntitiesRoot => _locationEntitiesRoot;

        public override void Awake()
        {
            base.Awake();
            EntitiesOnLocation.AddRange(_locationEntitiesRoot.GetComponentsInChildren<BaseEntityController>());
        }

        private void Start()
        {
            foreach (var entity in EntitiesOnLocation.ToList())
            {
                EntitiesController.SpawnSerializedEntity(entity);
            }
        }
    }
}
