using DRARITEC.Zenratia.ScriptableObjects;

namespace DRARITEC.Zenratia.EntityController
{
    /// <summary>
    /// A weapon entity with its settings.
    /// </summary>
    public class Weapon : Entity
    {
        public WeaponSettings WeaponSettings;
    }
}
