using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.ViewController;
using DRARITEC.Zenratia.ScriptableObjects;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// Класс отвечает за логику оружия.
    /// </summary>
    public class BaseWeaponView : SceneObject
    {
        #region dependencies

        /// <summary>
        /// Filled in by the dependency injector.
        /// </summary>
        [Dependency]
        public BaseEntitiesController EntitiesController { get; set; }

        #endregion
        
        #region properties

        /// <summary>
        /// Цель - персонаж.
        /// </summary>
        public CharacterModel TargetCharacter;
        
        /// <summary>
        /// Цель - точка как transform.
        /// </summary>
        public Transform Target;

        /// <summary>
        /// Тип последствия от атаки.
        /// </summary>
        public ExpirableEffectTypes WeaponEffectType              { get; private set; }
        public CharacterModel       Owner                         { get; set; }
        #endregion

        #region public methods

        /// <summary>
        /// Стреляет игровым объектом в заданную точку/цель. 
        /// </summary>
        /// <param name="targetCharacter">Цель - персонаж.</param>
        /// <param name="attackEffectType">Тип последствия от атаки.</param>
        public virtual void Shoot(CharacterModel targetCharacter, ExpirableEffectTypes attackEffectType)
        {
            WeaponEffectType = attackEffectType;
        }

        #endregion
    }
}
