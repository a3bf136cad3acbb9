/*
 * Plays the chosen sound once in Start, positioned on and following this object, and stops this
 * object's instances of it when the object is destroyed. GetSound exposes the selection.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundOnStart : MonoBehaviour
    {
        #region private fields

        [SerializeField]
        private Sound _sound = Sound.None;

        #endregion

        #region unity callback methods

        public void Start()
        {
            _sound.Play(transform);
        }

        public void OnDestroy()
        {
            _sound.Stop(transform);
        }

        #endregion

        #region public methods

        public Sound GetSound()
        {
            return _sound;
        }

        #endregion
    }
}
