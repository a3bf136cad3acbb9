using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.Zenratia.ScriptableObjects;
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

        /// <summary>
        /// The hero casts the ability: it lasts on the hero as a buff until it expires.
        /// </summary>
        public void StartAbility(AbilityPOCO ability)
        {
            ability.Owner = _hero.CharacterModel;
            _hero.CharacterModel.AddBuff(ability);
        }
    }
}
