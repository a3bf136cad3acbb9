using Assets.Plugins.DRARITEC.EntitySystem;
using DRARITEC.Zenratia.ScriptableObjects;
using UnityEngine;

namespace DRARITEC.Zenratia.EntityController
{
    /// <summary>
    /// A character on the location. Sent to a point, it walks there at its speed (or is put there at
    /// once) and reports the destination reached when it is within delta of it. Its model follows its position.
    /// </summary>
    public class Character : Entity, ICharController
    {
        [SerializeField]
        private float _speed = 3.5f;

        [SerializeField]
        private CharacterModel _characterModel = new CharacterModel();

        public CharacterModel CharacterModel => _characterModel;

        private Vector3? _destination;
        private float _delta;

        public void RunToPoint(Vector3 point, bool isTeleport, float delta)
        {
            if (isTeleport)
            {
                transform.position = point;
            }
            _destination = point;
            _delta = delta;
        }

        private void Update()
        {
            _characterModel.Position = transform.position;
            if (_destination == null)
            {
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, _destination.Value, _speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, _destination.Value) <= _delta)
            {
                EntitiesController.ReportEntityDestinationReached(this, _destination.Value);
                _destination = null;
            }
        }
    }
}
