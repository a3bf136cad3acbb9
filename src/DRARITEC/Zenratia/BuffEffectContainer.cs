/*
 * Holds one particle effect for a buff of a given ExpirableEffectTypes value. Awake creates a
 * child copy of the effect prefab, and Play and Stop drive that copy.
 */
using DRARITEC.Zenratia.ScriptableObjects;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    public class BuffEffectContainer : SceneObject
    {
        #region Serializable fields

        [SerializeField]
        private ParticleSystem _effect;

        [SerializeField]
        private ExpirableEffectTypes _effectType;

        #endregion

        #region Properties

        public ExpirableEffectTypes EffectType
        {
            get { return _effectType; }
        }
        
        #endregion

        #region Private fields

        private ParticleSystem _effectInstance;

        #endregion

        #region  Unity callback methods

        /// <summary>
        /// Calls the SceneObject Awake first, then instantiates the prefab and parents it here at
        /// local zero position and unit scale so the effect sits on this object. With no prefab
        /// assigned, nothing is created.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            if (_effect != null)
            {
                _effectInstance                  = Instantiate(_effect);
                _effectInstance.transform.parent = transform;
                _effectInstance.transform.localPosition = Vector3.zero;
                _effectInstance.transform.localScale    = Vector3.one;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Воспроизводит эффект 
        /// </summary>
        public void Play()
        {
            // Play and Stop do nothing when no prefab was assigned, because no instance then
            // exists.
            if (_effectInstance != null)
            {
                _effectInstance.Play();
            }
        }

        /// <summary>
        /// Останавливает эффект
        /// </summary>
        public void Stop()
        {
            if (_effectInstance != null)
            {
                _effectInstance.Stop();
            }
        }

        #endregion
    }
}
