/*
 * Plays the assigned sound without position whenever OnClick is called; the write-only Sound
 * property lets code swap the sound at runtime.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class TapSound : MonoBehaviour
    {
        #region private fields

        [SerializeField]
        private Sound _sound;

        #endregion

        #region properties

        public Sound Sound
        {
            set { _sound = value; }
        }

        #endregion

        #region event handlers

        public void OnClick()
        {
            _sound.Play();
        }

        #endregion
    }
}
