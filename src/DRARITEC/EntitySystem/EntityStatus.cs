/*
 * Entity status values, with None as its single member.
 */
namespace DRARITEC.EntitySystem
{
    public enum EntityStatus
    {
        None
    }
}
