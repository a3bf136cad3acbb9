using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// The asset of a buff: each read of Poco gives a new buff filled with the asset's duration and data.
    /// </summary>
    public abstract class BuffSupplier : ScriptableObject
    {
        [SerializeField]
        private float _duration;

        public CharacterData BuffedData = new CharacterData();

        public abstract ExpirablePOCO Poco { get; }

        protected ExpirablePOCO PopulatePOCO(ExpirablePOCO poco)
        {
            poco.StartDurationValue = _duration;
            poco.BuffedData = BuffedData;
            return poco;
        }
    }
}
