using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The entity of the level being played, spawned by GameController, with the party's hero.
    /// </summary>
    public class Gameplay : BaseEntityController
    {
        [SerializeField]
        private Hero _hero;

        public EntityIDs LocationId { get; set; }

        public Hero Hero
        {
            get { return _hero; }
        }
    }
}
