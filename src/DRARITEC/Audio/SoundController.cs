using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundController : MonoBehaviour
    {
        #region private fields

        private static GameObject _spawned;

        [SerializeField]
        private GameObject _soundControllerPrefab;

        #endregion

        #region unity methods

        public void Awake()
        {
            // The spawned audio object is kept across scene loads, so a later load of this scene
            // spawns none while it lives.
            if (_spawned == null)
            {
                _spawned = Instantiate(_soundControllerPrefab);
                DontDestroyOnLoad(_spawned);
            }
        }

        #endregion
    }
}
