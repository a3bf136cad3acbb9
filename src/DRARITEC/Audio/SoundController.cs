using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundController : MonoBehaviour
    {
        #region private fields

        [SerializeField]
        private GameObject _soundControllerPrefab;

        #endregion

        #region unity methods

        public void Awake()
        {
            // The spawned audio object is kept across scene loads; each Awake of this component
            // spawns one more.
            DontDestroyOnLoad(Instantiate(_soundControllerPrefab));
        }

        #endregion
    }
}
