using System;
using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// A character's state in play: where it stands, its health and the buffs it gets. A buff starts when
    /// added and changes the health by its BuffedData.Hp.
    /// </summary>
    [Serializable]
    public class CharacterModel
    {
        public CharacterData CharacterData = new CharacterData();

        public Vector3 Position { get; set; }

        public event Action<ExpirablePOCO> BuffAdded;

        /// <summary>
        /// The change of health, new minus old: positive for a heal.
        /// </summary>
        public event Action<float> HpChanged;

        public void AddBuff(ExpirablePOCO buff)
        {
            buff.Start();
            BuffAdded?.Invoke(buff);
            ChangeHp(buff.BuffedData.Hp);
        }

        public void ChangeHp(float delta)
        {
            var oldHp = CharacterData.Hp;
            CharacterData.Hp = Mathf.Clamp(oldHp + delta, 0f, CharacterData.MaxHp);
            HpChanged?.Invoke(CharacterData.Hp - oldHp);
        }
    }
}
