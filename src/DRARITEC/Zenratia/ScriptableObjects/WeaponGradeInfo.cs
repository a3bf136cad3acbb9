using System.Collections.Generic;
using DRARITEC.EntitySystem;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// The grades of a weapon, from grade level 0 up, and the player's level in them, kept by
    /// GradeController. Upgrading pays the next grade's price from the wallet.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponGradeInfo", menuName = "Weapons/New Weapon Grades")]
    public class WeaponGradeInfo : ScriptableObject
    {
        [SerializeField]
        private EntityIDs _entityId;

        [SerializeField]
        private List<WeaponGrade> _grades;

        [Dependency]
        public GradeController GradeController { get; set; }

        public EntityIDs EntityId => _entityId;
        public int GradeLevel => GradeController.GetGradeLevel(_entityId);
        public int MaxGradeLevel => _grades.Count - 1;
        public bool IsMaxLevel => GradeLevel >= MaxGradeLevel;
        public WeaponGrade CurrentGradeTyped => _grades[GradeLevel];
        public WeaponGrade NextGradeTyped => _grades[GradeLevel + 1];
        public WeaponGrade NextGrade => NextGradeTyped;
        public bool CanUpgrade => !IsMaxLevel && GradeController.CanPay(NextGrade.Price);

        public void Upgrade()
        {
            if (CanUpgrade)
            {
                GradeController.Upgrade(_entityId, NextGrade.Price);
            }
        }
    }
}
