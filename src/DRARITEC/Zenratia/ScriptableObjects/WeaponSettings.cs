using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// A weapon's settings: the localization key of the element of its effect.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponSettings", menuName = "Weapons/New Weapon Settings")]
    public class WeaponSettings : ScriptableObject
    {
        public string EffectLocKey;
    }
}
