// Stand-in for Master Audio's MasterAudioGroup: a Sound Group whose voices are its SoundGroupVariation children.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudioGroup : MonoBehaviour
    {
        public List<SoundGroupVariation> groupVariations
        {
            get { return GetComponentsInChildren<SoundGroupVariation>(true).ToList(); }
        }

        public int TotalVoices
        {
            get { return groupVariations.Count; }
        }

        public int ActiveVoices
        {
            get { return groupVariations.Count(v => v.IsPlaying); }
        }
    }
}
