/*
 * Plays the selected sound, following this object, each time the object is enabled. It stops this
 * object's instances of that sound on each disable, and Sound.None does nothing.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundBetweenEnableAndDisable : MonoBehaviour
    {
        #region private fields

        [SerializeField]
        private Sound _sound = Sound.None;

        #endregion

        #region unity callback methods

        public void OnEnable()
        {
            _sound.Play(transform);
        }

        public void OnDisable()
        {
            _sound.Stop(transform);
        }

        #endregion
    }
}
