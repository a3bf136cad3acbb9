using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// A playable character and its ability.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterSettings", menuName = "Characters/New Character Settings")]
    public class CharacterSettings : ScriptableObject
    {
        public EntityIDs EntityID;
        public AbilityScriptableObject CharacterAbility;
    }
}
