using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// The asset of a character's ability, with its icon, its buff icon and its cooldown.
    /// </summary>
    [CreateAssetMenu(fileName = "Ability", menuName = "Abilities/New Character Ability")]
    public class AbilityScriptableObject : BuffSupplier
    {
        [SerializeField]
        private Sprite _icon;

        [SerializeField]
        private GameObject _ui;

        [SerializeField]
        private float _cooldown;

        public override AbilityPOCO Poco => (AbilityPOCO)PopulatePOCO(new AbilityPOCO { Icon = _icon, Ui = _ui, Cooldown = _cooldown });
    }
}
