/*
 * Component whose Start method is empty, so attaching it has no effect.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundsChecker : MonoBehaviour
    {
        #region unity methods

        private void Start()
        {
        }

        #endregion
    }
}
