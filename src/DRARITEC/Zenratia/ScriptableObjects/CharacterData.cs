using System;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// A character's health.
    /// </summary>
    [Serializable]
    public class CharacterData
    {
        public float Hp;
        public float MaxHp;
    }
}
