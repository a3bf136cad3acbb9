/*
 * Relays reports that a character reached a target entity to CharacterReachTarget subscribers;
 * with no subscribers, reporting does nothing.
 */
using DRARITEC.Zenratia.EntityController;

namespace DRARITEC.Zenratia {
    public class CharacterEventController
    {
        public void ReportCharacterReachTarget(Character reporter, Entity target)
        {
            CharacterReachTarget?.Invoke(reporter, target);
        }

        public event CharacterReachTargetHandler CharacterReachTarget;
    }
}
