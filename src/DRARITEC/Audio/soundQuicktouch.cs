/*
 * Plays the selected sound without position each time ClikAndSound is called; it is Swipe unless
 * changed in the Inspector.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class soundQuicktouch : MonoBehaviour
    {
        #region
        
        [SerializeField]
        private Sound _sound = Sound.Swipe;
        

        #endregion
        
        #region unity methods

        public void ClikAndSound()
        {
            _sound.Play();
        }

        #endregion
    }
}
