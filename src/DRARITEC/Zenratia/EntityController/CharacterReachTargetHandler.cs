/*
 * Defines a callback for a character that has reached a target entity.
 */
namespace DRARITEC.Zenratia.EntityController
{
    public delegate void CharacterReachTargetHandler(Character reporter, Entity target);
}
