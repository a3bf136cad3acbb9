using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// An ability of a character: cast, it lasts on its owner as a buff; Ui is the icon shown by the
    /// owner's health bar while it lasts.
    /// </summary>
    public class AbilityPOCO : ExpirablePOCO
    {
        public CharacterModel Owner { get; set; }
        public GameObject Ui { get; set; }
        public GameObject UiInstance { get; set; }
        public int CasterGradeLevel { get; set; }
        public Sprite Icon { get; set; }
        public float Cooldown { get; set; }

        /// <summary>
        /// Called once the services are handed in; an ability reads none of them before it is cast.
        /// </summary>
        public void UpdateDependencies()
        {
        }
    }
}
